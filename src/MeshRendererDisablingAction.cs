/*
 * Shows or hides every MeshRenderer on this object and its children. By default on hides them and
 * off shows them; swapOnOff inverts both.
 */
using UnityEngine;

public class MeshRendererDisablingAction : AbstractAction {
	
	public bool swapOnOff = false;
	
	protected override void DoTriggerOn ()
	{
		MeshRenderer[] meshRenderers = GetComponentsInChildren<MeshRenderer>();
		foreach(MeshRenderer meshRend in meshRenderers)
		{
			meshRend.enabled = swapOnOff;
		}
	}
	protected override void DoTriggerOff ()
	{
		MeshRenderer[] meshRenderers =  GetComponentsInChildren<MeshRenderer>();
		foreach(MeshRenderer meshRend in meshRenderers)
		{
			meshRend.enabled = !swapOnOff;
		}
	}
}
