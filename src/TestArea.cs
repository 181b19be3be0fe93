/*
 * Logs a random position from this object's Area every frame.
 */
using UnityEngine;

public class TestArea : MonoBehaviour {
	
	void Update()
	{
		Debug.Log(gameObject.GetComponent<Area>().GetRandomPositionFromArea());
	}
}
