/*
 * On the on signal, moves this GameObject with iTween along a three-point curve over time seconds:
 * from its current position, through that position plus middlePointOffset, to endPosition.
 */
using UnityEngine;

public class FlyAroundAction : AbstractAction
{			
	public Vector3 middlePointOffset = new Vector3( 0, -2, 0);

	public Vector3 endPosition;

	public float time = 1;

	public iTween.EaseType type = iTween.EaseType.linear;

	protected override void DoTriggerOn ()
	{
		Vector3[] path = new Vector3[3];
		path[0] = transform.position;
		path[1] = transform.position + middlePointOffset;
		// Used as a world position, like the current position in the first point, not as an offset
		// from the start.
		path[2] = endPosition;
		
		iTween.MoveTo(this.gameObject, iTween.Hash(
			"movetopath", false,
			"path", path,
			"time", time,
			"easetype", type));
	}
	
	protected override void DoTriggerOff ()
	{
	}
}
