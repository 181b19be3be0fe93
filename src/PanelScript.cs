/*
 * Calls MoveForward on the panel manager once, on the first Update.
 */
using UnityEngine;

public class PanelScript : MonoBehaviour {

	private bool showPanel = true;

	void Update () {
		if(showPanel) {
			GetComponent<UIPanelManager>().MoveForward();
			showPanel = false;
		}
	}
}
