/*
 * Moves the sprite from startPosition to endPosition with an iTween tween whenever runTimer raises
 * its time-up event, and runTimer is ticked every Update. A click pauses the tween, plays a wave
 * animation and sound, fires the manual trigger, and resumes running after wavingTime. Run clears
 * the flag that allows only one wave, so the worm can wave again on each run.
 */
using UnityEngine;
using System.Collections;

public class Worm : MonoBehaviour {
	
	public float wavingTime = 0.85f;	
	public float runTime = 3.0f;
	
	public float nextRunTime = 30.0f;
	
	public AudioClip waveClip;	
	
	public Vector3 startPosition;	
	public Vector3 endPosition;
	
	private PackedSprite sprite;
	private ManualTrigger trigger;
	
	private bool waving;
	
	private bool alreadyWaved;
	
	private Timer runTimer;
		
	private void Awake() {
		sprite = GetComponent<PackedSprite>();
		trigger = GetComponent<ManualTrigger>();
		
		runTimer = new Timer();
		// nextRunTime is read only here in Awake, so later changes to it do not alter the timer.
		runTimer.Time = nextRunTime;
		runTimer.AutoOff = false;
		runTimer.TimeIsUpEvent += Run;
		
		runTimer.Active = true;
	}
	
	private void Update() {
		runTimer.Update(Time.deltaTime);
	}
	
	public void OnClick() {
		// alreadyWaved is reset only by Run, so the worm waves once per run, and once before its
		// first run.
		if (!waving && ! alreadyWaved) {
			Wave();
		}
	}
	
	private void Wave() {
		StartCoroutine(WaveCoroutine());
	}
	
	private IEnumerator WaveCoroutine() {
		alreadyWaved = true;
		waving = true;
				
		sprite.PlayAnim("wave");
		
		// audio is the built-in shortcut to this object's AudioSource.
		audio.clip = waveClip;
		audio.Play();
		
		// Pausing the tween keeps the worm in place while it waves.
		iTween.Pause(gameObject);
		
		trigger.SendTriggerOnManually();
		
		yield return new WaitForSeconds(wavingTime);
		
		ContinueRun();
	}
	
	private void ContinueRun() {
		sprite.PlayAnim("run");
		
		iTween.Resume(gameObject);
		waving = false;
	}

	private void Run() {
		alreadyWaved = false;
		transform.localPosition = startPosition;
		
		iTween.MoveTo(gameObject, iTween.Hash(
			"islocal", true,
			"position", endPosition,
			"time", runTime,
			"easetype", iTween.EaseType.easeInOutCubic)
		);
	}
}
