/*
 * Sets the WormFound achievement flag on the on signal.
 */
using UnityEngine;

public class WormFoundAction : AbstractAction {
	
	protected override void DoTriggerOn ()
	{
		AchievementManager.GetInstance().WormFound = true;
	}
	protected override void DoTriggerOff ()
	{
	}
}
