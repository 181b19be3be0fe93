/*
 * Base class for components that raise trigger signals. SendMessage delivers TriggerOn or
 * TriggerOff with triggerID to every component on this GameObject, and each receiver filters by
 * ID. Nothing is sent while deactivated, and a missing receiver is not an error.
 */
using UnityEngine;

/// <summary>
/// Abstract trigger. Send TriggerOn end TriggerOff messages.
/// </summary>
public abstract class AbstractTrigger : MonoBehaviour {
	
	/// <summary>
	/// These strings must match the receiving method names, because SendMessage finds the method by
	/// name.
	/// </summary>
	public const string TRIGGER_ON = "TriggerOn";
	public const string TRIGGER_OFF = "TriggerOff";
	
	// Variables
	public bool deactivated;
	public int triggerID = 1;
	
	//Send Trigger function
	protected void SendTriggerOn()
	{
		if( !deactivated )
			SendMessage( TRIGGER_ON, triggerID, SendMessageOptions.DontRequireReceiver);
	}
	
	public void SendTriggerOnManually()
	{
		SendTriggerOn();
	}
	
	protected void SendTriggerOff()
	{
		if( !deactivated )
			SendMessage( TRIGGER_OFF, triggerID, SendMessageOptions.DontRequireReceiver);
	}	
	
	public void SendTriggerOffManually()
	{
		SendTriggerOff();
	}

}
