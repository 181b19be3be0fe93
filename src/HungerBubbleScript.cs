/*
 * Starts a timer when spawned and plays the hungerBubble animation after warningTime seconds.
 * Despawning stops the timer and resets the sprite animation for reuse.
 */
using UnityEngine;

public class HungerBubbleScript : MonoBehaviour {

	private Timer timer;
	public float warningTime = 15;
	
	void Awake() {		
		timer = new Timer();
		// warningTime is read only here, so changing it after Awake has no effect.
		timer.Time = warningTime;
		timer.AutoOff = true;
		timer.TimeIsUpEvent += new Timer.TimeDelegate(StartWarning);
		timer.Active = false;
	}
	
	void OnSpawned() {
		timer.ResetTime();
		timer.Active = true;
		gameObject.GetComponent<PackedSprite>().SetCurFrame(0);
	}
	
	void OnDespawned() {
		timer.Active = false;
		timer.ResetTime();
		gameObject.GetComponent<PackedSprite>().animations[0].Reset();
	}
	
	void Update() {
		timer.Update(Time.deltaTime);
	}
	
	void StartWarning() {
		animation.Play("hungerBubble");
	}
	
}
