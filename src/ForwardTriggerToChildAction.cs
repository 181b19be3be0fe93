/*
 * Relays received signals to a named child GameObject with the same triggerID. The child is looked
 * up once in Start, or again at every signal when findChildAtStart is false.
 */
using UnityEngine;

/// <summary>
/// Forward Trigger On and off to the child GameObject
/// </summary>
public class ForwardTriggerToChildAction : AbstractAction
{
	// Name and the gameObject
	public string childName;
	private GameObject child;

	public bool findChildAtStart = true;
	
	void Start()
	{
		if( findChildAtStart )
		{
			child = transform.FindChild( childName ).gameObject;
		}
	}

	protected override void DoTriggerOn ()
	{
		if( !findChildAtStart )
			child = transform.FindChild( childName ).gameObject;
		
		// RequireReceiver makes Unity log an error if nothing on the child handles the message.
		child.SendMessage(AbstractTrigger.TRIGGER_ON, triggerID, SendMessageOptions.RequireReceiver);
	}
	
	protected override void DoTriggerOff ()
	{
		if( !findChildAtStart )
			child = transform.FindChild( childName ).gameObject;

		child.SendMessage(AbstractTrigger.TRIGGER_OFF, triggerID, SendMessageOptions.RequireReceiver);
	}
}
