/*
 * Relays a click as a RemoveProductButtonClicked message to this object and to each of its
 * ancestors.
 */
using UnityEngine;

public class RemoveProductButtonScript : MonoBehaviour {

	void OnClick() {
		SendMessageUpwards("RemoveProductButtonClicked");
	}
}
