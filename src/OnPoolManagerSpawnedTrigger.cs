/*
 * After each spawn from a pool, waits one frame and then sends on, off or both as the flags
 * select.
 */
using UnityEngine;
using System.Collections;

public class OnPoolManagerSpawnedTrigger : AbstractTrigger {
	
	public bool sendOn = true;
	public bool sendOff = false;
	
	public void OnSpawned()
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
