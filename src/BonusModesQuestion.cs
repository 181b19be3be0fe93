/*
 * Shows a bonus-mode prompt panel with the board sound and turns its three buttons into Continue,
 * Replay and Cancel events. The panel starts hidden, and only Cancel hides it before notifying
 * listeners.
 */
using UnityEngine;

public class BonusModesQuestion : MonoBehaviour {
	
	public GameObject view;

	// events
	public delegate void BonusQuestionHandler();
	public event BonusQuestionHandler ContinueEvent;
	public event BonusQuestionHandler ReplayEvent;
	public event BonusQuestionHandler CancelEvent;
	
	private void Start () {
		this.HideBonusQuestion();
	}
	
	public void ShowBonusQuestion () {
		view.SetActiveRecursively(true);
		AudioMMManager.GetInstance().showBoard.Play();
	}
	
	private void HideBonusQuestion () {
		view.SetActiveRecursively(false);
	}

	public void CancelButtonClicked () {
		this.HideBonusQuestion();
		if (CancelEvent != null) {
			CancelEvent();
		}
	}
	
	/// <summary>
	/// The panel stays visible; listeners decide what follows.
	/// </summary>
	public void ContinueButtonClicked () {
		if (ContinueEvent != null) {
			ContinueEvent();
		}
	}
	
	public void ReplayButtonClicked () {
		if (ReplayEvent != null) {
			ReplayEvent();
		}
	}
}
