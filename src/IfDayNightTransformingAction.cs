/*
 * Forwards on and off signals unchanged only during the chosen phase: day when dayPass is set,
 * otherwise night. Signals in the other phase are dropped.
 */
using UnityEngine;

public class IfDayNightTransformingAction : AbstractTriggerTransformingAction {
	
	public bool dayPass = true;
	
	protected override void DoTriggerOn ()
	{
		if(dayPass)
		{
			if(Managers.Objects.CaveGameManager.IsDay)
			{
				SendTriggerOn();
			}
		}else if(Managers.Objects.CaveGameManager.IsNight)
		{
			SendTriggerOn();
		}
	}
	protected override void DoTriggerOff ()
	{
		if(dayPass)
		{
			if(Managers.Objects.CaveGameManager.IsDay)
			{
				SendTriggerOff();
			}
		}else if(Managers.Objects.CaveGameManager.IsNight)
		{
			SendTriggerOff();
		}
	}
}
