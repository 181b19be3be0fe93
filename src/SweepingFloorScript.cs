/*
 * Sends SweepingFloor down the hierarchy of each direct child. The children are copied into an
 * array first, so the loop runs over a snapshot of the child list.
 */
using UnityEngine;

public class SweepingFloorScript : MonoBehaviour
{
	public void Sweep() {
		Transform[] arr = new Transform[transform.childCount];
		int index = 0;
		foreach (Transform child in transform)
		{
			arr[index] = child;
			index++;
		}
		
		foreach (Transform t in arr) {
			// Objects without a receiver are skipped quietly instead of logging an error.
			t.gameObject.BroadcastMessage("SweepingFloor", SendMessageOptions.DontRequireReceiver);
		}
	}
}
