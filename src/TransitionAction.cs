/*
 * Moves the object with iTween; on and off each have their own end position, delay, duration and
 * easing.
 */
using UnityEngine;

public class TransitionAction : AbstractAction {
	
	public float delayOn;
	public float delayOff;
	
	public float timeOn = 1.0f;
	public float timeOff = 1.0f;
	
	public bool useLocalPosition = true;
	public bool useMeAsStartPosition = true;
	public Vector3 startPositionOn = new Vector3();
	public Vector3 endPositionOn = new Vector3();
	public Vector3 startPositionOff = new Vector3();
	public Vector3 endPositionOff = new Vector3();
	public iTween.EaseType typeOn = iTween.EaseType.linear;
	public iTween.EaseType typeOff = iTween.EaseType.linear;
	
	protected override void DoTriggerOn ()
	{
		// Unless useMeAsStartPosition is set, the object first snaps to the start position, always
		// set as a local position, before the tween begins.
		if(!useMeAsStartPosition)
		{
			this.gameObject.transform.localPosition = startPositionOn;
		}
		// islocal makes iTween read the end position relative to the parent rather than in world
		// space.
		iTween.MoveTo(gameObject, iTween.Hash(
			"islocal", useLocalPosition,
			"position", endPositionOn,
			"delay", delayOn,
			"time", timeOn,
			"easetype", typeOn
			));
	}
	
	protected override void DoTriggerOff ()
	{
		if(!useMeAsStartPosition)
		{
			this.gameObject.transform.localPosition = startPositionOff;
		}
		iTween.MoveTo(gameObject, iTween.Hash(
			"islocal", useLocalPosition,
			"position", endPositionOff,
			"delay", delayOff,
			"time", timeOff,
			"easetype", typeOff
			));
	}
}
