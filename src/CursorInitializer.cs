using UnityEngine;

public class CursorInitializer : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Shows the cursor as soon as this scene object starts.
		CursorManager.Instance.ShowCursor();
	}
}
