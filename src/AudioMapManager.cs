/*
 * Plays interface sounds and a music playlist, reached through a singleton that is found lazily.
 * Start applies the saved master volume and, if playAtStart is set, starts a coroutine that plays
 * a clip, waits for its length, then picks the next clip. StopMusic clears the playing flag, so
 * the loop ends when its current wait finishes.
 */
using UnityEngine;
using System.Collections;

public class AudioMapManager : MonoBehaviour {
	
	public AudioSource click;
	
	public AudioSource hover;
	
	public AudioSource deny;

	public AudioSource dairyChange;
	
	public AudioSource Music;
	
	public bool playAtStart = true;

	
	public AudioClip[] musics;
	
	public bool randomMusicOrder;
	
	
	/// <summary>
	/// Starts at -1 so that the first sequential pick is index 0.
	/// </summary>
	private int actualMusicIndex = -1;
	
	private bool playing;
	
	
	public AudioMapManager() {
	}
	
	private static AudioMapManager instance = null;
	public static AudioMapManager GetInstance() {
		if (instance == null) {
			instance = FindObjectOfType(typeof(AudioMapManager)) as AudioMapManager;
			if (instance == null) {
				Debug.LogError("No AudioMapManager found!");
			}
		}
		return instance;
	}
	
	private void Start() {
		AudioListener.volume = Settings.Instance.MasterVolume;
		if (playAtStart) {
			StartPlayingMusic();
		}
	}
	
	
	public void StartPlayingMusic() {
		playing = true;
		// A loop still waiting out its clip would run on beside the new one.
		StopAllCoroutines();
		StartCoroutine(StartPlayingMusicCoroutine());	
	}
	
	private IEnumerator StartPlayingMusicCoroutine() {		
		while(playing) {
			actualMusicIndex = GetNextMusicIndex();
			Music.clip = musics[actualMusicIndex];
			Music.Play ();
			
			yield return new WaitForSeconds(Music.clip.length);
		}
	}
	
	public void StopMusic() {
		playing = false;
		Music.Stop ();
	}
	
	private int GetNextMusicIndex() {
		if (randomMusicOrder) {
			// With int bounds, Random.Range excludes the maximum, so this gives 0 to Length-1, and
			// the same clip can play twice in a row.
			return Random.Range(0, musics.Length);
		}
		
		int index = actualMusicIndex + 1;
		if (index >= musics.Length) {
			index = 0;
		}
		return index;
	}
}
