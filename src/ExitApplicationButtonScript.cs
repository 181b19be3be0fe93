/*
 * Button handler that logs and then asks the application to quit.
 */
using UnityEngine;

public class ExitApplicationButtonScript : MonoBehaviour {

	public void OnClick() {
		Debug.Log("Quitting");
		Application.Quit();
	}
}
