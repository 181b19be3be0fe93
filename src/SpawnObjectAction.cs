/*
 * Instantiates the prefab on the on signal, optionally renaming it and parenting it to this
 * object, then places it at the offset.
 */
using UnityEngine;

public class SpawnObjectAction : AbstractAction {
	
	public GameObject prefab;
	public Vector3 offset;
	public bool useMyPositionAsOffset;
	public bool useMeAsParent = true;
	public bool isOffsetLocal = true;
	public string objectName = string.Empty;
	
	protected override void DoTriggerOn ()
	{
		GameObject instance = (GameObject)(Instantiate(prefab));
		if(!objectName.Equals(string.Empty))
		{
			instance.name = objectName;
		}
		if(useMeAsParent)
		{
			instance.transform.parent = this.transform;
		}
		Vector3 useOffset = offset;
		if(useMyPositionAsOffset)
		{
			useOffset = transform.position;
		}
		// Local placement is relative to the parent, so without a parent it matches world
		// placement.
		if(isOffsetLocal)
		{
			instance.transform.localPosition = useOffset;
		}else{
			instance.transform.position = useOffset;
		}
	}
	
	protected override void DoTriggerOff ()
	{
	}
}
