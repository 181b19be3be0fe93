/*
 * Snaps the X and Y scale to one end and tweens to the other with iTween, keeping Z. On grows and
 * off shrinks, or the reverse when onIsUp is false.
 */
using UnityEngine;

public class ScaleUpDownAction : AbstractAction {

	public float scaleDown = 0.1f;
	public float scaleUp = 1f;
	public float speed = 1f;
	public bool onIsUp = true;
	public iTween.EaseType OnScaleEaseType = iTween.EaseType.easeOutBack;
	public iTween.EaseType OffScaleEaseType = iTween.EaseType.easeInBack;
	
	protected override void DoTriggerOn ()

	{
		// With the defaults, on jumps to 0.1 and eases to 1, and off jumps to 1 and eases to 0.1.
		float start = onIsUp ? scaleDown : scaleUp;
		float end = onIsUp ? scaleUp : scaleDown;
		
		float z = transform.localScale.z;
		this.transform.localScale = new Vector3(start, start, z);
		// The duration is 1/speed seconds, so speed 2 gives 0.5 seconds.
		iTween.ScaleTo(gameObject, 
			iTween.Hash(
				"x", end,
				"y", end,
				"time", 1/speed,
				"easetype", OnScaleEaseType
				));
	}
	
	protected override void DoTriggerOff ()
	{
		float start = onIsUp ? scaleUp : scaleDown;
		float end = onIsUp ? scaleDown : scaleUp;
		
		float z = transform.localScale.z;
		this.transform.localScale = new Vector3(start, start, z);
		iTween.ScaleTo(gameObject, 
			iTween.Hash(
				"x", end,
				"y", end,
				"time", 1/speed,
				"easetype", OffScaleEaseType
				));
	}
}
