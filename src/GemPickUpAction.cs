/*
 * On the on signal, asks this object's GemPickUp to attempt a pickup.
 */
using UnityEngine;

[RequireComponent(typeof(GemPickUp))]
public class GemPickUpAction : AbstractAction {
	
	protected override void DoTriggerOn ()
	{
		GetComponent<GemPickUp>().TryToPickUp();
	}
	protected override void DoTriggerOff ()
	{
	}
}
