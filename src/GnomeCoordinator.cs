/*
 * Connects a gnome's animator and its walking, sleeping, working and level scripts. The private
 * methods named as messages are receivers for SendMessage calls. For example, GnomeWorkingScript
 * sends WorkOnDebrisStartedMessage, WorkOnDebrisResumedMessage, DebrisRemovedMessage and
 * DebrisWorkCancelledMessage. Each receiver picks an animation or the next step. A job runs from
 * RemoveDebris, through running to the debris, to TargetReachedMessage (which starts work), and
 * ends with a removed or cancelled message that sends the gnome idle. The sleepCall flag, set by
 * Sleep and cleared by WakeUp, makes the run and work receivers return early.
 */
using UnityEngine;

[RequireComponent(typeof(GnomeAnimator))]
[RequireComponent(typeof(CreatureSleepingScript))]
[RequireComponent(typeof(GnomeWorkingScript))]
[RequireComponent(typeof(CreatureWalkingScript))]
[RequireComponent(typeof(GnomeLevelScript))]
public class GnomeCoordinator : AbstractCreatureCoordinator {
	
	private CreatureWalkingScript walk;
	private CreatureSleepingScript sleep;
	private GnomeAnimator animator;
	private GnomeWorkingScript work;
	private GnomeLevelScript level;
	
	/// <summary>
	/// Puts the gnome one unit toward negative z from the debris it works on.
	/// </summary>
	private Vector3 derbisOffset = new Vector3( 0, 0, -1 );
	
	private bool sleepCall;

	#region properties
	
	public bool Engaged
	{
		get { return work.Engaged; }
	}

	public override bool Sleeping 
	{
		get { return sleep.Sleeping; }
	}
	
	public override CreatureNest Nest 
	{
		get { return sleep.Nest; }
		set 
		{
			// The Nest can be set before Start has cached sleep, so the component is fetched here
			// if needed.
			if( sleep == null )
			{
				sleep = GetComponent<CreatureSleepingScript>();
			}
			sleep.Nest = value; 
		}
	}
	#endregion

	#region unity
	// Use this for initialization
	void Start() 
	{
		walk = GetComponent<CreatureWalkingScript>();
		sleep = GetComponent<CreatureSleepingScript>();
		animator = GetComponent<GnomeAnimator>();
		work = GetComponent<GnomeWorkingScript>();
		level = GetComponent<GnomeLevelScript>();

		Managers.Player.Gnome2Upgraded += RefreshLevel;
		Managers.Player.Gnome3Upgraded += RefreshLevel;
		
		RefreshLevel();
	}
	
	private void RefreshLevel()
	{
		level.RefreshLevel();
	}
	#endregion
	
	#region abstractCreatureCoordinator
	public override void WakeUp()
	{
		sleepCall = false;
		animator.AnimWakeUp();
		sleep.WakeUp( animator.GetLengthOfWakingUpAnim() );
		walk.Stop();
	}
	
	public override void Sleep()
	{
		sleepCall = true;
		// Start may not have run yet, so walk and work can still be null here.
		if( walk != null )
		{
			walk.WalkToNest();
		}
		if( work != null )
		{
			work.Sleep();
			// Passing false leaves the auto-work timer off after work.Sleep has stopped it.
			work.StopWork( false );
		}
	}
	#endregion
	
	#region receivers from Scripts
	private void WalkingMessage()
	{
		animator.AnimWalk();
	}
	
	private void IdleMessage()
	{
		animator.AnimIdle();
	}
	
	private void NestPositionReached()
	{
		sleep.FallAsleep();
	}
	
	private void HeadingToNestMessage()
	{
		animator.AnimSuperRun();
	}
	
	private void TargetReachedMessage()
	{
		work.StartWork();
		animator.AnimWork();
	}
	
	private void RunningMessage()
	{
		if( sleepCall )
		{
			// While heading to the nest, running requests are ignored, so the super-run animation
			// from HeadingToNestMessage stays.
			return;
		}
		animator.AnimRun();
	}
	
	private void FallAsleepMessage()
	{
		animator.AnimSleep();
	}
	
	private void WokenUpMessage()
	{
		walk.IdleWaitAndGo();
		work.WokenUp();
	}
	
	public void RemoveDebris( Debris debris )
	{
		if( sleepCall )
		{
			return;
		}
		work.RemoveDebris( debris );
		// CheckGnomes runs after the debris is assigned, so the manager sees this gnome as
		// engaged.
		Managers.Objects.CreatureManager.CheckGnomes();
	}
	
	private void WorkOnDebrisStartedMessage( Debris debris )
	{
		if( sleepCall )
		{
			return;
		}
		// The same debris-plus-offset target is used both for starting and for resuming after
		// waking.
		walk.RunToPosition( debris.transform.position + derbisOffset );
	}
	
	private void WorkOnDebrisResumedMessage( Debris debris )
	{
		if( sleepCall )
		{
			return;
		}
		walk.RunToPosition( debris.transform.position + derbisOffset );
	}
	
	private void DebrisRemovedMessage()
	{
		WorkEnded();
	}
	
	private void DebrisWorkCancelledMessage()
	{
		WorkEnded();
	}
	
	private void WorkEnded()
	{
		if( sleepCall )
		{
			return;
		}
		walk.Stop();
		walk.IdleWaitAndGo();
		Managers.Objects.CreatureManager.CheckGnomes();
	}
	#endregion
	
	public override void BeingSold()
	{
		// The current job is cancelled before the upgrade handlers are removed.
		work.CancelWork();
		Managers.Player.Gnome2Upgraded -= RefreshLevel;
		Managers.Player.Gnome3Upgraded -= RefreshLevel;
	}
	
}
