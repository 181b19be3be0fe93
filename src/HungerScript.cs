/*
 * Drives a dragon's hunger cycle with three timers advanced every frame. After a random delay the
 * hunger timer shows a food bubble, raises Hunger and starts the death and auto-feed timers.
 * Auto-feed fires timeForAutoFeed seconds before death, and each of those timers sends a message
 * to the object's components. Feed stops both timers, restarts the hunger delay and raises Fed
 * once the eat animation ends. WokenUp and StartHunger re-arm the cycle with a fresh random delay.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(DragonAnimator))]
public class HungerScript : MonoBehaviour {
	public delegate void HungerHandler(HungerScript hunger);
	public event HungerHandler Hunger;
	public event HungerHandler FeedInitiated;
	public event HungerHandler Fed;
	
	private Transform foodIcon;
	private DragonAnimator animator;
	
	public AudioClip clipFeed;
	public AudioClip clipFeed2;
	
	//time delay before strating hunger
	//random start hungering between the 2 interval values
	public int minHungerTime = 10;
	public int maxHungerTime = 20;
	//timers
	private Timer timerForDeath;
	private Timer timerForHunger;
	private Timer timerForAutoFeed;
	
	//is hungry for food
	private bool isHungry = false;
	public bool IsHungry {
		get {
			return isHungry;
		}
	}
	
	//player does not feed the dragon for this time when he was hungry (hungry timer is over) - the dragon dies
	public int timeBeforeDeathFromHunger = 20;
	
	//the dragon is fed automatically this long before it would die from hunger
	private int timeForAutoFeed = 5;
	
	private void Start()
	{
		animator = gameObject.GetComponent<DragonAnimator>();
		
		timerForDeath = new Timer();
		timerForDeath.Time = timeBeforeDeathFromHunger;
		timerForDeath.AutoOff = true;
		timerForDeath.Active = false;
		timerForDeath.TimeIsUpEvent += KillMe;

		timerForAutoFeed = new Timer();
		// Auto-feed runs five seconds ahead of death: with timeBeforeDeathFromHunger 20, it fires
		// after 15 seconds of hunger.
		timerForAutoFeed.Time = timeBeforeDeathFromHunger - timeForAutoFeed;
		timerForAutoFeed.AutoOff = true;
		timerForAutoFeed.Active = false;
		timerForAutoFeed.TimeIsUpEvent += AutoFeed;

		timerForHunger = new Timer();
		// Random.Range with int arguments excludes the maximum, so 10 and 20 give a delay of 10 to
		// 19 whole seconds.
		timerForHunger.Time = UnityEngine.Random.Range(minHungerTime, maxHungerTime);
		timerForHunger.AutoOff = true;
		timerForHunger.Active = true;
		timerForHunger.TimeIsUpEvent += TriggerHunger;
	}
	
	private void Update()
	{
		timerForDeath.Update(Time.deltaTime);
		timerForAutoFeed.Update(Time.deltaTime);
		timerForHunger.Update(Time.deltaTime);
	}
	
	private void TriggerHunger()
	{
		isHungry = true;
		// Despawns any bubble still shown before spawning a new one, so only one food icon is
		// attached at a time.
		RemoveHungerBubble();
		foodIcon = PoolManager.Pools["Misc"].Spawn(Managers.Prefabs.foodIconPrefab);
		foodIcon.parent = transform.FindChild("BubblePoint");
		foodIcon.localPosition = Vector3.zero;
		foodIcon.GetComponent<PackedSprite>().PlayAnim(0);
		
		if (Hunger != null)
			Hunger(this);
		
		// The death and auto-feed timers are armed only here, when hunger begins; Start leaves
		// them inactive.
		timerForDeath.ResetTime();
		timerForDeath.Active = true;
		timerForAutoFeed.ResetTime();
		timerForAutoFeed.Active = true;
	}
	
	private void KillMe()
	{
		// SendMessage is called without DontRequireReceiver, so Unity logs an error if no
		// component on this object handles DeathFromHungerMessage.
		SendMessage("DeathFromHungerMessage");
	}
	
	private void AutoFeed()
	{
		SendMessage("AutoFeedMessage");
	}
	
	private System.Collections.IEnumerator FeedCoroutine(GameObject food)
	{
		animator.AnimEat();
		
		//starting again
		timerForDeath.Active = false;
		timerForAutoFeed.Active = false;
		// Nutritiousness scales the next hunger delay; e.g. 15 seconds with nutritiousness 2 gives
		// 30. Without a FoodScript the previous Time is kept and rTime is unused.
		float rTime = UnityEngine.Random.Range(minHungerTime, maxHungerTime);
		if (food != null && food.GetComponent<FoodScript>())
			timerForHunger.Time = rTime * food.GetComponent<FoodScript>().nutritiousness;
		timerForHunger.Active = true;
		
		RemoveHungerBubble();
		
		if (food != null)
			Managers.Food.DestroyFood(food, 1f, true);
		
		audio.clip = (UnityEngine.Random.value > 0.5f)?clipFeed:clipFeed2;
		audio.Play();
		
		yield return new WaitForSeconds(animator.GetLenghtOfEatAnim());

		if (Fed != null)
			Fed(this);
	}
	
	public void Feed(GameObject food)
	{
		// isHungry is cleared at once, before the eat animation plays out; the coroutine raises
		// Fed only after waiting for the animation length.
		isHungry = false;
		if (FeedInitiated != null)
			FeedInitiated(this);
		StartCoroutine(FeedCoroutine(food));
	}
	
	public void WokenUp()
	{
		enabled = true;
		StartHunger();
	}
	
	private void RemoveHungerBubble()
	{
		if (foodIcon != null)
		{
			// Re-enables the icon's renderer and puts it back under the pool group before
			// despawning. The reference is then dropped, so later calls do nothing.
			foodIcon.GetComponent<MeshRenderer>().enabled = true;
			foodIcon.parent = PoolManager.Pools["Misc"].group;
			PoolManager.Pools["Misc"].Despawn(foodIcon);
			foodIcon = null;
			
		}	
	}
	
	public void StartHunger() {
		isHungry = false;
		timerForDeath.Active = false;
		timerForAutoFeed.Active = false;
		timerForHunger.Time = UnityEngine.Random.Range(minHungerTime, maxHungerTime);
		timerForHunger.Active = true;
	}
	
	public void StopHunger() {
		// Clears the bubble, then restarts the hunger countdown, cancelling any pending death or
		// auto-feed.
		RemoveHungerBubble();
		StartHunger();
	}
	
	public void FreezeHungerBubble() {
		if (foodIcon != null)
			foodIcon.gameObject.GetComponent<PackedSprite>().PauseAnim();
	}
	
	public void UnfreezeHungerBubble() {
		if (foodIcon != null)
			foodIcon.gameObject.GetComponent<PackedSprite>().UnpauseAnim();
	}
}
