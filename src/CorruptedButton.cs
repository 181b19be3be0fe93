/*
 * Quits the application when this object's collider is clicked.
 */
using UnityEngine;

public class CorruptedButton : MonoBehaviour {

	void OnMouseDown () {
		Debug.Log("Quitting app...");
		Application.Quit();
	}
}
