/*
 * Logs text on each OnClick call and on mouse presses over this object.
 */
using UnityEngine;

public class Test : MonoBehaviour {
	
	public string text;
	
	public void OnClick()
	{
		Debug.Log("Click-"+text);
	}
	
	void OnMouseDown () 
	{
		Debug.Log("mouseDown-" + text);
	}
}
