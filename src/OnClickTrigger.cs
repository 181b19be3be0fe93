/*
 * Unity calls OnMouseDown on a mouse press over this object's collider; this sends an on signal.
 */
using UnityEngine;

public class OnClickTrigger : AbstractTrigger {
	
	void OnMouseDown()
	{
		SendTriggerOn();
	}
}
