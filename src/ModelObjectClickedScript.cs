/*
 * Raises ObjectClicked when the mouse is pressed over this object's collider.
 */
using UnityEngine;

public class ModelObjectClickedScript : MonoBehaviour {
	
	public delegate void ObjectClickedHandler();
	public event ObjectClickedHandler ObjectClicked;
	
	void OnMouseDown() {
		if ( ObjectClicked != null )
			ObjectClicked();
	}
}
