/*
 * Sends on when the mouse enters this collider and off when it leaves.
 */
using UnityEngine;

public class OnHoverTrigger : AbstractTrigger {
	
	void OnMouseEnter()
	{
		SendTriggerOn();
	}
	void OnMouseExit()
	{
		SendTriggerOff();
	}
}
