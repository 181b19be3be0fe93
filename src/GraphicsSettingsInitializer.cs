using UnityEngine;
using System.Collections;

/// <summary>
/// Applies the saved graphics settings once, a frame after start.
/// </summary>
public class GraphicsSettingsInitializer : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		StartCoroutine(InitCoroutine());
	}
	
	IEnumerator InitCoroutine() {
	    // Waits so that GraphicsSettingsNew has finished its Awake and queued desktop capture
	    // before settings are applied.
	    yield return 0; // Waiting a frame
	    yield return new WaitForEndOfFrame(); // Letting the queued desktop capture run first
		GraphicsSettingsNew.GetInstance().ApplySettings();
	}
}
