/*
 * Adds playback helpers to AudioSource: play a given or random clip, run a callback after a clip
 * ends, and fade the volume over time. The IEnumerator methods do nothing until they are run as
 * coroutines, for example through StartCoroutine.
 */
using UnityEngine;
using System.Collections;

public static class AudioSourceExtension {

	public enum Fade {
		IN,
		OUT
	}
 
	public static void PlayClip(this AudioSource audio, AudioClip clip){
      audio.clip = clip;
      audio.Play ();
    }
 
    /// <summary>
    /// Polls isPlaying once per frame and calls onComplete after the clip stops; a null callback is
    /// skipped.
    /// </summary>
    public static IEnumerator PlayClip (this AudioSource audio, AudioClip clip, System.Action onComplete){
      audio.PlayClip(clip);
      while(audio.isPlaying)yield return null;
      if (onComplete != null)onComplete();
    }
 
    public static void PlayRandomClip (this AudioSource audio, AudioClip[] clips){
        // Int Random.Range excludes its upper bound, so any index from 0 to Length-1 can be
        // picked.
        audio.PlayClip(clips[Random.Range(0,clips.Length)]);
    }
    
    public static IEnumerator FadeAudio(this AudioSource audio, float timer, Fade fadeType, float volumeMultiplier, System.Action onComplete = null) {
		float start = fadeType == Fade.IN ? 0.0f : 1.0f;
		float end = fadeType == Fade.IN ? 1.0f : 0.0f;
		float i = 0.0f;
		// step is the share of the fade done per second: timer 2 gives step 0.5, so i reaches 1
		// after about two seconds.
		float step = 1.0f/timer;

		while(i <= 1.0f){
			i += step * Time.deltaTime;
			// Mathf.Lerp clamps i to 1, so the last pass lands on end times volumeMultiplier, e.g.
			// 0.8 for a fade in with multiplier 0.8.
			audio.volume = Mathf.Lerp(start, end, i) * volumeMultiplier;
			yield return new WaitForSeconds(step * Time.deltaTime);
		}

		if (onComplete != null)onComplete();
	}

	public static IEnumerator FadeAudio(this AudioSource audio, float timer, Fade fadeType, System.Action onComplete) {
		return audio.FadeAudio(timer, fadeType, 1.0f, onComplete);
	}
}
