/*
 * Holds the menu's sound sources and plays a music playlist from a single coroutine, reached
 * through a cached scene lookup. StartPlayingMusic starts a loop that plays a clip from musics,
 * waits for its length, then picks the next one, either in order or at random. StopMusic silences
 * the source and clears the flag. Volume comes from Settings and is pushed to every
 * GloballyAdjustableVolume by ApplySettings.
 */
using UnityEngine;
using System.Collections;

public class AudioMMManager : MonoBehaviour {
	
	public AudioSource click;
	public AudioSource hover;
	public AudioSource deny;
	public AudioSource showBoard;
	public AudioSource fire;
	public AudioSource wind;
	public AudioSource dragonSmoke;
	public AudioSource Music;
	public AudioClip[] musics;
	public bool randomMusicOrder;
	/// <summary>
	/// Starts at -1 so the first sequential pick is clip 0.
	/// </summary>
	private int actualMusicIndex = -1;
	private bool playing = false;
	public bool playAtStart = true;

	private static AudioMMManager instance = null;
	/// <summary>
	/// Logs an error and returns null when the scene has no instance.
	/// </summary>
	public static AudioMMManager GetInstance () {
		if (instance == null) {
			instance = FindObjectOfType(typeof(AudioMMManager)) as AudioMMManager;
			if (instance == null) {
				Debug.LogError("No AudioMMManager found!");
			}
		}
		
		return instance;
	}

	private void Start () {
		AudioListener.volume = Settings.Instance.MasterVolume;
		if (playAtStart) {
			StartPlayingMusic();
		}
	}
	
	public void ApplySettings () {
		AudioListener.volume = Settings.Instance.MasterVolume;
		
		foreach (GloballyAdjustableVolume adjustable in FindObjectsOfType(typeof(GloballyAdjustableVolume))) {
			adjustable.ApplySettings();
		}
	}

	public void StartPlayingMusic () {
		playing = true;
		// A loop still waiting out its clip would run on beside the new one.
		StopAllCoroutines();
		StartCoroutine(StartPlayingMusicCoroutine());
	}
	
	private IEnumerator StartPlayingMusicCoroutine() {
		while (playing) {
			this.actualMusicIndex = GetNextMusicIndex();
			Music.clip = musics[actualMusicIndex];
			Music.Play();
			// StopMusic does not cut this wait short; the loop ends only when it wakes with
			// playing false.
			yield return new WaitForSeconds(Music.clip.length);
		}
	}
	
	public void StopMusic () {
		playing = false;
		Music.Stop();
	}
	
	/// <summary>
	/// musics needs at least one clip. Sequential order wraps, so three clips play 0, 1, 2, 0,
	/// while random order can repeat the same clip.
	/// </summary>
	private int GetNextMusicIndex () {
		if (randomMusicOrder) {
			return Random.Range(0, musics.Length);
		} else {
			int nextIndex = actualMusicIndex+1;
			if (nextIndex >= musics.Length) {
				nextIndex = 0;
			}
			
			return nextIndex;
		}
	}
}
