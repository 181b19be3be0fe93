/*
 * Base walking behaviour for a hero. It turns the double model toward each waypoint the
 * WayPointMover schedules. It runs the hero away with an iTween move into the second incoming
 * waypoint and then along a reversed waypoint route. It also pauses tweens for a short window that
 * restarts on every Pause call. Update drives the pause timer by hand, and subclasses must set
 * incomingWaypoints before RunAway is called.
 */
using UnityEngine;

public abstract class AbstractHeroWalkingScript : MonoBehaviour
{
	protected DoubleModelController modelController;
	protected WayPointMover mover;
	
	protected WayPoint[] incomingWaypoints;
	
	public float runSpeed = 3.0f; 
	
	protected bool onRun;
	
	//pause
	protected Timer pauseTimer;
	protected bool paused = false;
	
	private void Start()
	{
		mover = GetComponent<WayPointMover>();
		// Subscribing to both mover events here means the facing and arrival logic works without
		// any further setup in subclasses.
		mover.NextWaypointScheduled += NextWaypointScheduled;
		mover.LastWaypointReached += LastWaypointReached;
		
		modelController = gameObject.GetComponent<DoubleModelController>();
		
		modelController.FaceToLeft();
		
		//Pause timer
		pauseTimer = new Timer();
		pauseTimer.Time = 0.5f;
		pauseTimer.AutoOff = true;
		pauseTimer.TimeIsUpEvent += UnPause;
		pauseTimer.Active = false;
		
		OnStart();
	}
	
	#region EVENT HANDLERS
	private void NextWaypointScheduled(Vector3 nextWaypointPosition)
	{
		modelController.FaceTo(nextWaypointPosition);
	}
	#endregion
	
	// let this guy go:
	public virtual void RunAway()
	{
		RunAway(false);
	}
	
	/// <summary>
	/// A second call is ignored while the hero is already running unless forceReRun is set. A
	/// random point inside incomingWaypoints[1] is tweened to linearly on x and z, in time equal to
	/// distance divided by runSpeed.
	/// </summary>
	public void RunAway(bool forceReRun)
	{
		
		if (onRun && !forceReRun) return;
		
		onRun = true;
		
		Vector3 newWaypointPos = incomingWaypoints[1].GetRandomXZPointGlobal();
		modelController.FaceTo(newWaypointPos);
		
		float time = GetTimeToTravel(newWaypointPos, runSpeed);
		
		// iTween calls TriggerRunAwayWaypointReached by name when the tween ends, so renaming that
		// private method breaks the hand-off to the mover.
		iTween.MoveTo(this.gameObject,iTween.Hash("x",newWaypointPos.x,"z",newWaypointPos.z,"time",time,"easetype",iTween.EaseType.linear,"oncomplete","TriggerRunAwayWaypointReached"));
	}
	
	private void TriggerRunAwayWaypointReached()
	{
		// The mover then runs the two incoming waypoints in reverse order, from [1] to [0], at the
		// run speed.
		mover.waypoints = new WayPoint[]{incomingWaypoints[1], incomingWaypoints[0]};
		mover.speed = runSpeed;
		mover.Go();
	}
	
	public virtual void Stop()
	{	
		iTween.Stop(gameObject);
		
	}
	
	protected float GetTimeToTravel(Vector3 target, float speed)
	{
		return GetTimeToTravel(this.transform.position, target, speed);
	}
	
	/// <summary>
	/// Distance 6 at speed 3 gives 2 seconds.
	/// </summary>
	protected float GetTimeToTravel(Vector3 start, Vector3 target, float speed)
	{
		float distance = Vector3.Distance(start, target);
		
		return distance / speed;
	}
	
	/// <summary>
	/// The tween is paused only once, but each call rearms and resets the timer. Repeated calls
	/// therefore keep extending the pause by 0.5 s from the latest call.
	/// </summary>
	public virtual void Pause()
	{
		if (!paused)
		{
			iTween.Pause(gameObject);
			paused = true;
		}
		
		pauseTimer.Active = true;
		pauseTimer.ResetTime();
		
	}
	
	protected virtual void UnPause()
	{	
		if (paused)
		{
			iTween.Resume(gameObject);
			paused = false;
		}		
	}
	
	/// <summary>
	/// Unlike UnPause, this also disarms the timer, so no later timeout fires.
	/// </summary>
	public virtual void CancelPause()
	{
		if (paused)
		{
			iTween.Resume(gameObject);
			paused = false;
			pauseTimer.Active = false;
			pauseTimer.ResetTime();
		}		
	}
	
	#region  OVERRIDE THESE
	//the following methods need to be overridden in subclasses:
	
	// moving:
	protected abstract void OnStart();
	
	protected abstract void LastWaypointReached();
	
	#endregion
	
	private void Update()
	{
		pauseTimer.Update(Time.deltaTime);
		OnUpdate();
	}
	
	protected virtual void OnUpdate()
	{
	}
}
