/*
 * Options board. Show copies the current Settings into the sliders and toggles. Apply writes them
 * back, saves, and re-applies audio and graphics. Back only hides, so control changes are dropped,
 * except the cursor toggle, which writes GameCursor immediately.
 */
using UnityEngine;

public class Options : MonoBehaviour {

	public GameObject view;
	public UISlider musicSlider;
	public UISlider soundSlider;
	public UISlider masterVolumeSlider;
	public UIStateToggleBtn fullscreenToggle;
	public UIStateToggleBtn gameCursorToggle;
	
	// Use this for initialization
	void Start () {
		HideOptions();
	}
	
	public void ShowOptions() {
		view.SetActiveRecursively(true);
		AudioMMManager.GetInstance().showBoard.Play();

		masterVolumeSlider.Value = Settings.Instance.MasterVolume;
		musicSlider.Value = Settings.Instance.MusicVolume;
		soundSlider.Value = Settings.Instance.SoundVolume;
		// Toggle state 1 means on and 0 means off. Apply reads it back the same way.
		fullscreenToggle.SetToggleState( Settings.Instance.Fullscreen ? 1 : 0 );
		gameCursorToggle.SetToggleState( Settings.Instance.GameCursor ? 1 : 0 );
	}
	
	public void HideOptions() {
		view.SetActiveRecursively(false);
	}
	
	public void ApplyButtonClicked() {
		Settings.Instance.MasterVolume = masterVolumeSlider.Value;
		Settings.Instance.MusicVolume = musicSlider.Value;
		Settings.Instance.SoundVolume = soundSlider.Value;
		Settings.Instance.Fullscreen = fullscreenToggle.StateNum == 1;
		Settings.Instance.GameCursor = gameCursorToggle.StateNum == 1;
		Settings.Instance.Save();

		AudioMMManager.GetInstance().ApplySettings();
		GraphicsSettingsNew.GetInstance().ApplySettings();
	}
	
	public void BackButtonClicked() {
		HideOptions();
	}
	
	/// <summary>
	/// Takes effect at once without saving. Apply later persists it.
	/// </summary>
	public void CursorToggle() {
		Settings.Instance.GameCursor = gameCursorToggle.StateNum == 1;
		CursorManager.Instance.ShowCursor();
	}
}
