/*
 * Holds an inspector-editable float value; its Start method does nothing.
 */
using UnityEngine;

public class ProgressTest : MonoBehaviour {
	
	public float value = 0;
	
	private void Start() {
	}
		
}
