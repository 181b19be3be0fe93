/*
 * Forwards signals, optionally blocking on or off inputs separately and swapping on for off when
 * swapOnOff is set.
 */
using UnityEngine;

public class TriggerTransformingAction : AbstractTriggerTransformingAction {

	public bool blockOn = false;
	public bool blockOff = false;
	public bool swapOnOff = false;
	
	protected override void DoTriggerOn ()
	{
		if(!blockOn)
		{
			if(swapOnOff)
			{
				SendTriggerOff();
			}else{
				SendTriggerOn();
			}	
		}
	}
	protected override void DoTriggerOff ()
	{
		if(!blockOff)
		{
			if(swapOnOff)
			{
				SendTriggerOn();
			}else{
				SendTriggerOff();
			}	
		}
	}
}
