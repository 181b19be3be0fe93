/*
 * Acts as the message hub of a troll: walking and sleeping messages become animator calls, and the
 * hunter's messages make it chase, attack and keep facing a hero. A repeating 2 s timer, and each
 * smacked hero, collects hero drop items lying within DropGatherRadius. sleepCall, set by Sleep
 * and cleared by WakeUp, blocks hunting, attacking, drop collection and run animations while the
 * troll heads for its nest. Level changes come from the player's troll upgrade events, subscribed
 * in Start and removed in BeingSold.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(TrollHeroHunter))]
[RequireComponent(typeof(TrollLevelScript))]
[RequireComponent(typeof(TrollAnimator))]
[RequireComponent(typeof(CreatureSleepingScript))]
[RequireComponent(typeof(CreatureWalkingScript))]
public class TrollCoordinator : AbstractCreatureCoordinator
{
	private CreatureWalkingScript walk;
	private CreatureSleepingScript sleep;
	private TrollAnimator animator;
	private TrollHeroHunter hunter;
	private TrollLevelScript level;
	/// <summary>
	/// Set between Sleep and WakeUp.
	/// </summary>
	private bool sleepCall = false;
	
	/// <summary>
	/// Zero until set through DropGatherRadius, and since the range test is a strict less-than,
	/// nothing is collected at zero.
	/// </summary>
	private float dropGatherRadius;
	private Timer dropGatherTimer;
	
	public override bool Sleeping
	{
		get { return sleep.Sleeping; }
	}
	
	public override CreatureNest Nest
	{
		get { return sleep.Nest; }
		set 
		{ 
			// The setter can run before Start, so the sleeping script is fetched here if needed.
			if (sleep == null)
			{
				sleep = GetComponent<CreatureSleepingScript>();
			}
			sleep.Nest = value;
		}
	}
	
	public float DropGatherRadius
	{
		get { return dropGatherRadius; }
		set { dropGatherRadius = value; }
	}
	
	void Start()
	{
		walk = GetComponent<CreatureWalkingScript>();
		sleep = GetComponent<CreatureSleepingScript>();
		animator = GetComponent<TrollAnimator>();
		hunter = GetComponent<TrollHeroHunter>();
		level = GetComponent<TrollLevelScript>();
		
		Managers.Player.Troll2Upgraded += RefreshLevel;
		Managers.Player.Troll3Upgraded += RefreshLevel;
		
		dropGatherTimer = new Timer();
		// Fires every 2 s and keeps running, as AutoOff is false.
		dropGatherTimer.Time = 2.0f;
		dropGatherTimer.AutoOff = false;
		dropGatherTimer.TimeIsUpEvent += GatherDrop;
		dropGatherTimer.Active = true;
		
		RefreshLevel();
	}

	void Update () 
	{
		dropGatherTimer.Update(Time.deltaTime);
	}

	private void GatherDrop()
	{
		if (sleepCall) return;
		
		// All drops are gathered into a list before any OnMouseDown handler runs.
		IList<HeroDropItemScript> itemList = new List<HeroDropItemScript>();
		
		foreach (HeroDropItemScript drop in Managers.Objects.SweepingFloor.GetComponentsInChildren<HeroDropItemScript>())
		{
			itemList.Add(drop);
		}
		
		foreach (HeroDropItemScript item in itemList)
		{
			if (IsItemInRange(item.transform, DropGatherRadius))
			{
				// Calls the item's OnMouseDown directly, the same method Unity calls when the item
				// is clicked.
				item.OnMouseDown();
			}
		}
	}
	
	private bool IsItemInRange(Transform t, float radius)
	{
		// Strict comparison: with a radius of 1.5 an item exactly 1.5 away is left.
		return Vector3.Distance(t.position, transform.position) < radius;
	}	
	
	private void RefreshLevel()
	{
		level.RefreshLevel();
	}
	
	#region sleeping
	
	public override void WakeUp()
	{
		sleepCall = false;
		animator.AnimWakeUp();
		// Passes the wake-up clip length to the sleeping script.
		sleep.WakeUp(animator.GetLengthOfWakingUpAnim());
		walk.Stop();
	}
	
	public override void Sleep()
	{
		sleepCall = true;
		// walk is null until Start runs; then only the flag is set.
		if (walk != null)
		{
			walk.WalkToNest();
		}
	}

	#endregion

	#region creature walking object messages
	
	private void WalkingMessage()
	{
		animator.AnimWalk();
	}
	
	private void IdleMessage()
	{
		animator.AnimIdle();
	}
	
	//creature sleeping object message
	private void NestPositionReached()
	{
		sleep.FallAsleep();
	}
	
	private void HeadingToNestMessage()
	{
		animator.AnimSuperRun();
	}
	
	/// <summary>
	/// Arrival needs no action for a troll.
	/// </summary>
	private void TargetReachedMessage()
	{
	}
	
	private void RunningMessage()
	{
		// While heading to the nest the super-run clip is left in place.
		if (sleepCall) return;

		animator.AnimRun();
	}
	
	private void FallAsleepMessage()
	{
		animator.AnimSleep();
	}
	
	#endregion
	
	private void WokenUpMessage()
	{
		walk.IdleWaitAndGo();
	}
	
	#region creature walking object messages
	
	private void HuntHeroMessage(AbstractHeroCoordinator hero)
	{
		if (sleepCall) return;

		walk.RunToHero(hero);
		// Starts the run clip here directly rather than waiting for a running message.
		animator.AnimRun();
	}
	
	#endregion

	#region hunter object messages
	
	//these are for the hunter object
	private void AttackHeroMessage(AbstractHeroCoordinator hero)
	{
		if (sleepCall) return;

		animator.AnimAttack();
		walk.Stop();
		walk.RunningToHero = false;
		// The attack clip length goes to the hunter so it can time the hit.
		hunter.SmackHero(animator.GetLengthOfAttackAnim());
		// Rechecks facing at a quarter, half and three quarters of the swing: a 1.2 s attack
		// checks at 0.3, 0.6 and 0.9 s.
		StartCoroutine(RefreshFaceToHero(hero, animator.GetLengthOfAttackAnim() * 0.25f));
		StartCoroutine(RefreshFaceToHero(hero, animator.GetLengthOfAttackAnim() * 0.5f));
		StartCoroutine(RefreshFaceToHero(hero, animator.GetLengthOfAttackAnim() * 0.75f));
	}
	
	private IEnumerator RefreshFaceToHero(AbstractHeroCoordinator hero, float delay)
	{
		yield return new WaitForSeconds(delay);
		
		// A hero at exactly the troll's x counts as on the left.
		if (hero.transform.position.x > transform.position.x)
		{
			animator.FaceAttackRight();
		}
		else
		{
			animator.FaceAttackLeft();
		}
	}
	
	private void HeroSmackedMessage()
	{
		Managers.Objects.Achievements.TrollKills++;
		// Collects drops at once instead of waiting for the next tick; GatherDrop still honours
		// sleepCall.
		GatherDrop();
	}
	
	private void LastHeroLostMessage()
	{
		if (sleepCall) return;

		// No hero is left to hunt, so the troll stops and returns to idling.
		walk.Stop();
		walk.IdleWaitAndGo();
	}
	
	#endregion
	
	public override void BeingSold ()
	{
		// Removes the upgrade subscriptions added in Start.
		Managers.Player.Troll2Upgraded -= RefreshLevel;
		Managers.Player.Troll3Upgraded -= RefreshLevel;
	}
}
