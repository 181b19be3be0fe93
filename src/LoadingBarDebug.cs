/*
 * Logs the watched loading bar's progress every frame.
 */
using UnityEngine;

public class LoadingBarDebug : MonoBehaviour {
	
	public AbstractFakeLoadingBar fakeLB;
	
	void Update () {
		Debug.Log("LoadingBar - Progress: "+ fakeLB.Progress);
	}
	
}
