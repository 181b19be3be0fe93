/*
 * Tracks one mana ball per spot: SetManaBall zeroes its local position and copies the spot's
 * rotation; RemoveManaBall returns it and marks the spot empty.
 */
using UnityEngine;

public class ManaSpot : MonoBehaviour 
{
	private Transform manaBall = null;
	private bool empty = true;

	public bool Empty
	{
		get{return empty;}
	}

	public void SetManaBall(Transform manaBall)
	{
		manaBall.localPosition = Vector3.zero;
		manaBall.rotation = transform.rotation;
		this.manaBall = manaBall;
		empty = false;
	}

	public Transform RemoveManaBall()
	{
		Transform savedManaBall = manaBall;
		manaBall = null;
		empty = true;
		return savedManaBall;
	}
}
