/*
 * Base class for components that react to trigger signals. The private TriggerOn and TriggerOff
 * methods match the message names AbstractTrigger sends with SendMessage, and they run the
 * subclass hook only when the incoming ID equals triggerID and deactivated is false.
 */
using UnityEngine;

/// <summary>
/// Abstract action.
/// </summary>
public abstract class AbstractAction : MonoBehaviour {
	
	//Abstract inteface
	protected abstract void DoTriggerOn();
	protected abstract void DoTriggerOff();
	
	// Variables
	public bool deactivated;
	public int triggerID = 1;
	
	//Abstract behaviour
	private void TriggerOn(int triggerID)
	{
		if( this.triggerID == triggerID && !deactivated )
		{
			DoTriggerOn();
		}
	}
	
	private void TriggerOff(int triggerID)
	{
		if( this.triggerID == triggerID && !deactivated )
		{
			DoTriggerOff();
		}
	}

	/// <summary>
	/// Passes the component's own ID, so the ID check always passes and only the deactivated flag
	/// can block a manual call.
	/// </summary>
	public void TriggerOnManually()
	{
		TriggerOn(triggerID);
	}
	
	public void TriggerOffManually()
	{
		TriggerOff(triggerID);
	}
}
