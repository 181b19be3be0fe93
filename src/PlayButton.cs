/*
 * Hides the logo through its transition and loads the "Cave" scene one second later.
 */
using UnityEngine;
using System.Collections;

public class PlayButton : MonoBehaviour {
	
	public void OnClick() {
		GameObject.Find( "Logo" ).GetComponent<TransitionScript>().Hide();
		StartCoroutine( LoadLevel() );
	}
	
	IEnumerator LoadLevel() {
		yield return new WaitForSeconds( 1f );
		Application.LoadLevel( "Cave" );
	}
}
