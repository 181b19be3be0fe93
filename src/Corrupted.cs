/*
 * Turns on the assigned view object and its children when ShowCorrupted is called.
 */
using UnityEngine;

public class Corrupted : MonoBehaviour {

	public GameObject view;
	
	public void ShowCorrupted(){
		view.SetActiveRecursively(true);
	}

}
