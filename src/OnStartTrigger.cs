/*
 * Sends on, off or both exactly once, one frame after Start, as the flags select.
 */
using UnityEngine;
using System.Collections;

public class OnStartTrigger : AbstractTrigger {
	
	public bool sendOn = true;
	public bool sendOff = false;
	
	void Start()
	{
		StartCoroutine(SendTriggerCoroutine());
	}
	
	private IEnumerator SendTriggerCoroutine()
	{
		yield return 0;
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
