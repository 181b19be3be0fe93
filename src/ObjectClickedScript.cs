/*
 * Raises ObjectClicked when an OnClick message reaches this object.
 */
using UnityEngine;

public class ObjectClickedScript : MonoBehaviour {
	public delegate void ObjectClickedHandler();
	public event ObjectClickedHandler ObjectClicked;
	
	void OnClick() {
		if(ObjectClicked != null)
			ObjectClicked();
	}
}
