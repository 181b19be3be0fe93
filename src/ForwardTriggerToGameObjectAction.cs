/*
 * Relays received signals with the same triggerID to one GameObject, either assigned directly or
 * found by name once in Start.
 */
using UnityEngine;

/// <summary>
/// Forward Trigger On and off to some GameObject
/// </summary>
public class ForwardTriggerToGameObjectAction : AbstractAction
{
	public bool findByName = false;
	public GameObject gameObjectToForward;
	public string gameObjectToForwardName;

	// Sets variables
	void Start()
	{
		if( findByName )
		{
			// GameObject.Find searches only active objects. If nothing matches, the field becomes
			// null and later signals are dropped by the null checks below.
			gameObjectToForward = GameObject.Find( gameObjectToForwardName );
		}
	}

	protected override void DoTriggerOn ()
	{
		if( gameObjectToForward != null)
			gameObjectToForward.SendMessage(AbstractTrigger.TRIGGER_ON, triggerID, SendMessageOptions.RequireReceiver);
	}
	
	protected override void DoTriggerOff ()
	{
		if( gameObjectToForward != null )
			gameObjectToForward.SendMessage(AbstractTrigger.TRIGGER_OFF, triggerID, SendMessageOptions.RequireReceiver);
	}	
}
