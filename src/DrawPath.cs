/*
 * Draws the assigned iTween path in the scene view when a path is set.
 */
using UnityEngine;

public class DrawPath : MonoBehaviour {
	public Transform[] path;
	public Color color = Color.green;
	
	 void OnDrawGizmos() {
		if( path != null )
			iTween.DrawPath( path, color );
	}
}
