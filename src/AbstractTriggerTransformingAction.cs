/*
 * Base class for relays that accept a signal carrying incomingTriggerID and, through a subclass
 * hook, may send it again carrying outgoingTriggerID. The new signal goes back to this same
 * GameObject through SendMessage. The deactivated flag blocks both receiving and sending.
 */
using UnityEngine;

/// <summary>
/// Abstract action.
/// </summary>
public abstract class AbstractTriggerTransformingAction : MonoBehaviour {
	
	//Abstract inteface
	protected abstract void DoTriggerOn();
	protected abstract void DoTriggerOff();

	//Send Trigger function
	protected void SendTriggerOn()
	{
		if( !deactivated )
			SendMessage( "TriggerOn", outgoingTriggerID, SendMessageOptions.DontRequireReceiver);
	}
	
	protected void SendTriggerOff()
	{
		if( !deactivated )
			SendMessage( "TriggerOff", outgoingTriggerID, SendMessageOptions.DontRequireReceiver);
	}	
	
	// Variables
	public int incomingTriggerID = 1;
	/// <summary>
	/// Keep this different from incomingTriggerID: the new message returns to this GameObject, so
	/// an equal ID would enter TriggerOn again and could loop.
	/// </summary>
	public int outgoingTriggerID = 2;
	public bool deactivated;
	
	//Abstract behaviour
	public void TriggerOn(int triggerID)
	{
		if( triggerID == incomingTriggerID && !deactivated )
		{
			DoTriggerOn();
		}
	}
	
	public void TriggerOff(int triggerID)
	{
		if( triggerID == incomingTriggerID && !deactivated )
		{
			DoTriggerOff();
		}
	}
	
}
