/*
 * Plays a chain of clips through one AudioSource on the on signal, chosen by PLAY_TYPE: all in
 * order, all shuffled, or a fixed or random count of random picks. Each mode runs a coroutine that
 * assigns a clip, plays it and waits its length before the next one. Nothing stops a running
 * chain, so another on signal starts a second coroutine on the same source.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SoundConcatenateAction : AbstractAction {
	
	public enum PLAY_TYPE{
		ALL_IN_ORDER,
		ALL_RANDOM,
		RANDOM_ORDER_FIXED_NUMBER,
		RANDOM_ORDER_RANDOM_NUMBER
	}
	
	public AudioClip[] sounds;
	public PLAY_TYPE type;
	public int numberFixed;
	public int numberMin; //wybierz min liczbe odgrywanych dzwiekow
	public int numberMax; //i max liczbe ktora bedzie odgrywana
	
	public AudioSource audioSource;
	
	protected override void DoTriggerOn ()
	{
		if(type == PLAY_TYPE.ALL_IN_ORDER)
		{
			StartPlayingAllInOrder();
		}else if(type == PLAY_TYPE.ALL_RANDOM)
		{
			StartPlayingAllRandom();
		}else if(type == PLAY_TYPE.RANDOM_ORDER_FIXED_NUMBER)
		{
			StartPlayingRandomSounds(numberFixed);
		}else if(type == PLAY_TYPE.RANDOM_ORDER_RANDOM_NUMBER)
		{
			// numberMin 2 and numberMax 4 give Range(2, 5), so 2, 3 or 4 clips play.
			int number = Random.Range(numberMin, numberMax+1);//max jest niedostepny
			StartPlayingRandomSounds(number);
		}
	}
	private void StartPlayingRandomSounds(int number)
	{
		StartCoroutine(StartPlayingRandomSoundsCoroutine(number));
	}
	private IEnumerator StartPlayingRandomSoundsCoroutine(int number)
	{
		for(int i=0; i<number; i++)
		{
			// Picks are with replacement, so the same clip may play several times in a row.
			audioSource.clip = sounds[Random.Range(0, sounds.Length)];
			audioSource.Play();
			// Waiting for the clip length keeps the next Play from cutting off the current clip.
			yield return new WaitForSeconds(audioSource.clip.length);	
		}
	}
	
	private void StartPlayingAllInOrder()
	{
		StartCoroutine(StartPlayingAllInOrderCoroutine());
	}
	private IEnumerator StartPlayingAllInOrderCoroutine()
	{
		for(int i=0; i<sounds.Length; i++)
		{
			audioSource.clip = sounds[i];
			audioSource.Play();
			yield return new WaitForSeconds(audioSource.clip.length);	
		}
	}
	
	private void StartPlayingAllRandom()
	{
		StartCoroutine(StartPlayingAllRandomCoroutine());
	}
	private IEnumerator StartPlayingAllRandomCoroutine()
	{
		// Each pick is removed from the copy, so every clip plays exactly once in random order.
		IList<AudioClip> clips = new List<AudioClip>();//can't remove from array so copy it
		for(int i=0; i<sounds.Length; i++)
		{
			clips.Add(sounds[i]);
		}
		while(clips.Count>0)
		{
			int rHit = Random.Range(0, clips.Count);
			audioSource.clip = clips[rHit];
			audioSource.Play();
			clips.RemoveAt(rHit);
			yield return new WaitForSeconds(audioSource.clip.length);
		}
	}
	
	
	protected override void DoTriggerOff ()
	{
	}

}
