/*
 * Sends mouse presses on this collider upwards to ancestors as a ModelClicked message.
 */
using UnityEngine;

public class ModelClickScript : MonoBehaviour {
	
	void OnMouseDown() {
		this.SendMessageUpwards("ModelClicked",SendMessageOptions.RequireReceiver);
	}
}
