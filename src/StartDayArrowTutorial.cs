/*
 * Arrow tutorial step that, while hooked, disables the night GUI except for the start-day button
 * and advances when the day starts.
 */
using UnityEngine;

public class StartDayArrowTutorial : ArrowTutorial
{
	protected override void HookMe()
	{
		Managers.Objects.CaveGameManager.DayStarted += MoveNext;
		Managers.Gui.DisableNightGUI();
		Managers.Gui.startDayButton.controlIsEnabled = true;
	}

	protected override void UnHookMe()
	{
		Managers.Gui.EnableNightGUI();
		Managers.Objects.CaveGameManager.DayStarted -= MoveNext;
	}
}
