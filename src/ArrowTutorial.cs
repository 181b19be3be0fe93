/*
 * Adds an arrow to a linear tutorial. ShowMe creates the arrow under this object and then calls
 * HookMe. Finish calls UnHookMe and then destroys the arrow.
 */
using UnityEngine;

public abstract class ArrowTutorial : LinearTutorial
{
	public GameObject arrowPrefab;
	protected GameObject arrow;
	
	protected override void ShowMe()
	{
		arrow = (GameObject)Instantiate(arrowPrefab);
		arrow.transform.parent = transform;
		// The arrow starts at this object's origin; subclasses can move it with SetArrowPosition.
		SetArrowPosition(Vector3.zero);
		
		HookMe();
	}
	
	protected override void Finish() {
		UnHookMe();
		
		Destroy (arrow);
	}
	
	protected void SetArrowPosition(Vector3 position)
	{
		arrow.transform.localPosition = position;
	}
	
	protected abstract void HookMe();
	protected abstract void UnHookMe();
}
