using UnityEngine;

/// <summary>
/// If action trigger. Sending diffrent signal if On signal arrives (like IF action in programing languages). 
/// </summary>
public class IfActionTrigger : MonoBehaviour {
	
	// Variables
	public bool deactivated;
	/// <summary>
	/// Outgoing IDs must differ from incomingTriggerID, because messages go back to this same
	/// GameObject.
	/// </summary>
	public int incomingTriggerID = 1;
	public int outgoingTriggerID_On = 2;
	public int outgoingTriggerID_Off = 3;
	public bool outgoingSignalIsOn = true;
	
	//Send Trigger function
	protected void SendTriggerOn()
	{
		if( !deactivated )
		{
			// outgoingSignalIsOn picks the message name; the incoming signal picks only the ID, 2
			// for On and 3 for Off by default.
			string message = outgoingSignalIsOn ? "TriggerOn" : "TriggerOff";
			SendMessage( message, outgoingTriggerID_On, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	protected void SendTriggerOff()
	{
		if( !deactivated )
		{
			string message = outgoingSignalIsOn ? "TriggerOn" : "TriggerOff";
			SendMessage( message, outgoingTriggerID_Off, SendMessageOptions.DontRequireReceiver);
		}
	}	
	
	//Abstract behaviour
	public void TriggerOn(int triggerID)
	{
		// Other IDs, or any signal while deactivated, are ignored.
		if( triggerID == incomingTriggerID && !deactivated )
		{
			SendTriggerOn();
		}
	}
	
	public void TriggerOff(int triggerID)
	{
		if( triggerID == incomingTriggerID && !deactivated )
		{
			SendTriggerOff();
		}
	}

}
