/*
 * Loads the scene named levelName when an OnClick message arrives.
 */
using UnityEngine;

public class LoadLevelButtonScript : MonoBehaviour {
	public string levelName = "levelName";
	
	void OnClick() {
		
		Application.LoadLevel(levelName);
	}
}
