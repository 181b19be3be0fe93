using UnityEngine;

/*
 * Class to control global volume. This one is specific to fast flight if you 
 * pass the variable useSoundSettingsInsteadOfMusicSettings = true (it will then
 * ignore music volume settings).
 */
[RequireComponent(typeof(AudioSource))]
public class GloballyAdjustableVolume : MonoBehaviour {
	
	public bool useSoundSettingsInsteadOfMusicSettings = true;
	
	/*
	 * Value between 0 and 1.
	 */
	public float volume = 1f;
	
	// Use this for initialization
	void Start () {
		// Volume is applied only at start or on an explicit call; later settings changes need
		// ApplySettings.
		ApplySettings();
	}
	
	/*
	 * Not listening to events (I am using the fast flight).
	 */
	public void ApplySettings(){
		float settingVolume = useSoundSettingsInsteadOfMusicSettings ? Settings.Instance.SoundVolume : Settings.Instance.MusicVolume;
		// Final volume is the product, e.g. 0.5 local by 0.8 setting gives 0.4.
		this.GetComponent<AudioSource>().volume = volume * settingVolume;
	}

}
