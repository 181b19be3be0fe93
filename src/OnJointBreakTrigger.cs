/*
 * When a joint on this object breaks, sends on, off or both as the flags select.
 */
using UnityEngine;

public class OnJointBreakTrigger : AbstractTrigger {
	
	public bool sendOn = true;
	public bool sendOff = false;
	
	void OnJointBreak(float force)
	{
		if(sendOn)
		{
			SendTriggerOn();
		}
		if(sendOff)
		{
			SendTriggerOff();
		}
	}
}
