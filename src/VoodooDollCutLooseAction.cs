/*
 * Sets the VoodooDoll achievement flag on the on signal.
 */
using UnityEngine;

public class VoodooDollCutLooseAction : AbstractAction {
	
	protected override void DoTriggerOn ()
	{
		AchievementManager.GetInstance().VoodooDoll = true;
	}
	protected override void DoTriggerOff ()
	{
	}
}
