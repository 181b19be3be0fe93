/*
 * Second step of the nightmare choice. Both buttons hide this board and then raise the static
 * events on DifficultyChoice, so listeners get the same signal from either board.
 */
using UnityEngine;

public class DifficultyConfirmation : MonoBehaviour {
	
	public GameObject view;
	
	void Start() {
		HideDifficultyConfirmation();
	}
	
	public void ShowDifficultyConfirmation() {
		view.SetActiveRecursively(true);
		AudioMMManager.GetInstance().showBoard.Play();
	}
	
	void HideDifficultyConfirmation() {
		view.SetActiveRecursively(false);
	}
	
	public void CasualButtonClicked() {
		HideDifficultyConfirmation();
		DifficultyChoice.TriggerCasualChosenEvent();
	}
	
	public void NightmareButtonClicked() {
		HideDifficultyConfirmation();
		DifficultyChoice.TriggerNightmareChosenEvent();
	}
}
