/*
 * Spawns a big info text from the Texts pool and sets its string. It is placed at the offset from
 * this object, or from the world origin when offsetIsLocalToMe is false.
 */
using UnityEngine;

public class SpawnInfoTextAction : AbstractAction {
	
	public string text;
	public Vector3 offset;
	public bool offsetIsLocalToMe = true;
	
	protected override void DoTriggerOn ()
	{
		Transform infoText = PoolManager.Pools["Texts"].Spawn(Managers.Prefabs.infoTextBig);
		Vector3 basePosition = offsetIsLocalToMe ? transform.position : Vector3.zero;
		infoText.position = basePosition + offset;
		infoText.GetComponentInChildren<SpriteText>().Text = text;
	}
	protected override void DoTriggerOff ()
	{
	}
}
