/*
 * Switches the required BoxCollider between two preset shapes. The on signal applies onSize and
 * onCenter, and the off signal applies offSize and offCenter.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class ModifyBoxColliderAction : AbstractAction {
	
	public Vector3 onSize;
	public Vector3 offSize;
	
	public Vector3 onCenter;
	public Vector3 offCenter;
	
	protected override void DoTriggerOn ()
	{
		BoxCollider boxCollider = GetComponent<BoxCollider>();
		boxCollider.size = onSize;
		boxCollider.center = onCenter;
	}
	
	protected override void DoTriggerOff ()
	{
		BoxCollider boxCollider = GetComponent<BoxCollider>();
		boxCollider.size = offSize;
		boxCollider.center = offCenter;
	}
}
