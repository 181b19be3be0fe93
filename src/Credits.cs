/*
 * Shows a credits panel with the board sound; it is hidden at start and again by the back button.
 */
using UnityEngine;

public class Credits : MonoBehaviour {
	
	public GameObject view;
	
	private void Start () {
		this.HideOptions();
	}
	
	public void ShowCredits () {
		view.SetActiveRecursively(true);
		AudioMMManager.GetInstance().showBoard.Play();
	}
	
	private void HideOptions () {
		view.SetActiveRecursively(false);
	}

	public void BackButtonClicked () {
		HideOptions();
	}
}
