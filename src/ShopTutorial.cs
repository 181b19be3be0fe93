/*
 * Arrow tutorial step for the shop. It waits for the briefing of quest questIndex to end, then
 * calls Show. While hooked, it advances on any shop status change.
 */
using UnityEngine;

public class ShopTutorial : ArrowTutorial
{
	public int questIndex = 16;

	void Start()
	{
		Managers.Objects.QuestManager.QuestBriefingDone += BriefingDone;
	}

	void BriefingDone( int index )
	{
		if( index == questIndex )
		{
			Show();
			// Unsubscribing after the match stops later briefings from calling Show again.
			Managers.Objects.QuestManager.QuestBriefingDone -= BriefingDone;
		}
	}

	protected override void HookMe()
	{
		Managers.Gui.shop.ShopStatusEvent += ShowStatusChanged;
		Managers.Gui.DisableNightGUI();
		// Runs after the GUI-wide disable on the line above, so the shop button's control ends up
		// enabled.
		Managers.Gui.shopButton.GetComponent<UIButton>().controlIsEnabled = true;
	}

	protected override void UnHookMe()
	{
		Managers.Gui.EnableNightGUI();
		Managers.Gui.shop.ShopStatusEvent -= ShowStatusChanged;
	}

	void ShowStatusChanged( bool shown )
	{
		// The shown flag is ignored, so opening or closing the shop both advance the step.
		MoveNext();
	}
}
