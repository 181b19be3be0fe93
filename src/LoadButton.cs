/*
 * Loads the active profile (slot argument 0), but only when at least one profile exists.
 */
using UnityEngine;

public class LoadButton : MonoBehaviour {
	
	public void OnClick() {
		if (SaveGameMaster.GetProfileCount() > 0) {
			Debug.Log("Loading " + SaveGameMaster.GetActiveProfile());
			SaveGameMaster.instance.Load(SaveGameMaster.GetActiveProfile(), 0);
		} else {
			Debug.Log("No profiles");
		}
	}
}
