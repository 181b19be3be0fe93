/*
 * Shows the difficulty board and turns its clicks into difficulty events. Casual fires the static
 * casual event at once. Nightmare only opens the confirmation board, which fires the final event.
 * The static events let any listener subscribe without a reference to this component.
 */
using UnityEngine;

public class DifficultyChoice : MonoBehaviour {
	
	public delegate void DifficultyChoiceHandler();
	public static event DifficultyChoiceHandler CasualChosenEvent;
	public static event DifficultyChoiceHandler NightmareChosenEvent;
	/// <summary>
	/// Null-checked because a static event with no subscribers is null, and invoking it would
	/// throw.
	/// </summary>
	public static void TriggerCasualChosenEvent() {
		if(CasualChosenEvent != null)
			CasualChosenEvent();
	}
	public static void TriggerNightmareChosenEvent() {
		if(NightmareChosenEvent != null)
			NightmareChosenEvent();
	}
	
	public GameObject view;
	public GameObject nightmareLockImage;
	public UIButton nightmareButton;
	public DifficultyConfirmation difficultyConfirmation;
	
	void Start() {
		HideDifficultyChoice();
	}
	
	/// <summary>
	/// When the localized value for "MM_nightmareLocked" is the exact string "true", the lock image
	/// is shown and the nightmare button is disabled. Any other value unlocks it. The check runs on
	/// every show.
	/// </summary>
	public void ShowDifficultyChoice() {
		view.SetActiveRecursively(true);
		AudioMMManager.GetInstance().showBoard.Play();
		string localizedValue = MiscLoader.Instance.GetLocalizedValue("MM_nightmareLocked");
		if ("true".Equals(localizedValue)) {
			DisableNightmare();
		} else {
			EnableNightmare();
		}
	}
	
	void HideDifficultyChoice() {
		view.SetActiveRecursively(false);
	}
	
	public void CasualButtonClicked() {
		HideDifficultyChoice();
		TriggerCasualChosenEvent();
	}
	
	public void NightmareButtonClicked() {
		HideDifficultyChoice();
		difficultyConfirmation.ShowDifficultyConfirmation();
	}
	
	void EnableNightmare() {
		SetEnabledNightmare(true);
	}
	
	void DisableNightmare() {
		SetEnabledNightmare(false);
	}
	
	/// <summary>
	/// The lock image is visible exactly when the button is disabled.
	/// </summary>
	void SetEnabledNightmare(bool enabled) {
		nightmareLockImage.SetActiveRecursively(!enabled);
		nightmareButton.controlIsEnabled = enabled;
	}
}
