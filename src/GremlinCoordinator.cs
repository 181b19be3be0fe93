/*
 * Acts as the hub that Unity SendMessage calls from the walking, sleeping and gem-gathering
 * components pass through, turning them into animator calls and new walk targets. Two flags carry
 * its state: headingToChest records whether the current run ends at a chest, which chooses the run
 * clip and the gatherer callback on arrival, and sleepCall, set by Sleep and cleared by WakeUp,
 * makes the message handlers ignore new gathering runs. Level changes come from the player's
 * upgrade events, which are subscribed in Start and removed in BeingSold.
 */
using UnityEngine;

[RequireComponent(typeof(GremlinAnimator))]
[RequireComponent(typeof(GremlinLevelScript))]
[RequireComponent(typeof(CreatureWalkingScript))]
[RequireComponent(typeof(CreatureSleepingScript))]
[RequireComponent(typeof(GremlinGemGatherScript))]
public class GremlinCoordinator : AbstractCreatureCoordinator
{
	private CreatureWalkingScript walk;
	private CreatureSleepingScript sleep;
	private GremlinAnimator animator;
	private GremlinGemGatherScript gatherer;
	private GremlinLevelScript level;
	/// <summary>
	/// True from ChestChosenMessage until the chest is reached or Sleep drops the gem.
	/// </summary>
	private bool headingToChest = false;
	
	/// <summary>
	/// Set between Sleep and WakeUp.
	/// </summary>
	private bool sleepCall = false;
	
	public override bool Sleeping
	{
		get { return sleep.Sleeping; }
	}
	
	public override CreatureNest Nest
	{
		get { return sleep.Nest; }
		set 
		{ 
			// The setter can run before Start has cached the sleeping script, so it fetches it
			// here.
			if (sleep == null)
			{
				sleep = GetComponent<CreatureSleepingScript>();
			}
			sleep.Nest = value;
		}
	}
	
	void Start()
	{
		walk = GetComponent<CreatureWalkingScript>();
		sleep = GetComponent<CreatureSleepingScript>();
		animator = GetComponent<GremlinAnimator>();
		gatherer = GetComponent<GremlinGemGatherScript>();
		level = GetComponent<GremlinLevelScript>();
		
		Managers.Player.Gremlin2Upgraded += RefreshLevel;
		Managers.Player.Gremlin3Upgraded += RefreshLevel;
		
		// Applies the current upgrade level once, because the events only report later upgrades.
		RefreshLevel();
	}
	
	public override void BeingSold ()
	{
		base.BeingSold ();
		gatherer.BeingSold();
		Managers.Player.Gremlin2Upgraded -= RefreshLevel;
		Managers.Player.Gremlin3Upgraded -= RefreshLevel;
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
		
		// walk is null until Start runs; in that case only sleepCall is recorded.
		if (walk != null)
		{
			// A gem being carried is put back on the floor, and the flag is cleared so later run
			// animations and arrivals are not treated as a chest delivery.
			if (headingToChest)
			{
				headingToChest = false;
				gatherer.ReleaseGemOnGround();
			}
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
	/// A chest arrival waits for the halved drop-gem time; any other arrival is a gem and waits for
	/// the pick-up clip.
	/// </summary>
	private void TargetReachedMessage()
	{
		if (headingToChest)
		{
			headingToChest = false;
			gatherer.ChestReached(animator.GetLengthOfDropGemAnim());
		}
		else
		{
			gatherer.GemReached(animator.GetLengthOfPickUpAnim());
		}
	}
	
	private void RunningMessage()
	{
		// While a sleep call is pending, run messages leave the current animation alone.
		if (sleepCall) return;
		
		if (headingToChest)
		{
			animator.AnimRunWithGem();
		}
		else
		{
			animator.AnimRun();
		}
	}
	
	private void FallAsleepMessage()
	{
		animator.AnimSleep();
	}
	
	#endregion

	#region creature walking object messages
	
	//gem gather object message
	private void WokenUpMessage()
	{
		// After waking, the walker idles, and the gatherer drops any claim and resumes its search
		// timer.
		walk.IdleWaitAndGo();
		gatherer.WokenUp();
	}
	
	private void GemChosenMessage(GemScript gem)
	{
		if (sleepCall) return;
		
		// Targets a point 0.5 units along z from the gem.
		walk.RunToPosition(gem.transform.position + new Vector3(0,0,0.5f));
	}
	
	private void GemBeingPickedUp()
	{
		animator.AnimPickUp();
	}
	
	private void GemBeingDropped()
	{
		animator.AnimDropGem();
	}
	
	private void ChestChosenMessage(GameObject chest)
	{
		if (sleepCall) return;
		
		headingToChest = true;
		// Stops 0.9 units on the gremlin's side of the chest: chest at x 3 and gremlin at x 1
		// gives a target x of 2.1, with z 0.2 nearer.
		if (chest.transform.position.x > transform.position.x)
		{
			walk.RunToPosition(chest.transform.position + 
				new Vector3(-0.9f,0,-0.2f));
		}
		else
		{
			walk.RunToPosition(chest.transform.position + 
				new Vector3(0.9f,0,-0.2f));
		}
	}
	
	private void NoGatheringMessage()
	{
		if (sleepCall) return;
		
		// The gatherer found nothing to do, so the walker stops and returns to idling.
		walk.Stop();
		walk.IdleWaitAndGo();
	}
	
	#endregion
}
