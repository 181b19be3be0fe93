/*
 * Moves a knight in three ways and reports each arrival by SendMessage. It uses the inherited
 * waypoint mover for entry and fleeing, a HomingScript to chase a dragon, and iTween moves for
 * random wandering and for lining up beside a dragon. While homingDragon is set, each update keeps
 * the model facing the chased dragon, and dragonReached lets only the first homing arrival count.
 * Pause freezes both the tween and the homing and remembers whether homing was on, so that UnPause
 * or CancelPause can restore it.
 */
using UnityEngine;

[RequireComponent(typeof(HomingScript))]
public class KnightWalkingScript : AbstractHeroWalkingScript {
	private HomingScript homing;
	private Area walkingArea;
	
	public float walkSpeed = 1.3f;
	public float fightingOffsetX = 1f;
	
	private float zRandomOffset = 1f;
		
	private GameObject dragon;
	
	private bool homingDragon;
	
	private bool dragonReached;
	
	private bool homingEnabled;
	
	protected override void OnStart () {
		walkSpeed = Managers.Objects.Difficulty.GetBanditSpeed(walkSpeed);
		homing = gameObject.GetComponent<HomingScript>();
		
		homing.speed = walkSpeed;
		homing.autoDestroyAtTarget = false;
		homing.enabled = false;
		// Homing only moves the knight; OnUpdate turns the model through modelController.
		homing.turnToTarget = false;
		homing.TargetReached += new HomingScript.TargetReachedHandler(HomingDragonReached);
		
		walkingArea = Managers.Objects.WalkingArea.GetComponent<Area>();
	}
	
	public override void Stop () {
		base.Stop();
		homing.enabled = false;
	}
	
	public override void RunAway () {
		base.RunAway();
		homingDragon = false;
	}

	public void WalkToArea (WayPoint[] waypoints) {
		onRun = false;
		incomingWaypoints = waypoints;
		mover.useRandom = true;
		mover.waypoints = waypoints;
		mover.speed = walkSpeed;
		mover.Go();
		homingDragon = false;
	}
	
	protected override void LastWaypointReached () {
		// Entry and fleeing both end on the waypoint mover, so onRun tells which of the two
		// arrivals this is.
		if (onRun) {
			SendMessage("RunAwayReached");
		} else {
			TriggerAreaReachedMessage();
		}
	}
	
	private void TriggerAreaReachedMessage () {
		SendMessage("AreaReachedMessage");
	}
	
	public void WalkToDragon (GameObject dragon) {
		this.dragon = dragon;
		modelController.FaceTo(dragon.transform.position);
		
		homing.target = dragon.transform;
		homing.enabled = true;
		dragonReached = false;
		
		homingDragon = true;
	}
	
	public void WalkToRandomArea () {
		homing.target = null;
		homing.enabled = false;
		homingDragon = false;
		// Only x and z are tweened, at a linear pace over the time GetTimeToTravel gives for
		// walkSpeed; when the move completes, the coordinator chooses a target again.
		Vector3 destination = walkingArea.GetRandomPositionFromArea();
		
		modelController.FaceTo(destination);
		float time = GetTimeToTravel(destination, walkSpeed);
		
		iTween.MoveTo (gameObject, iTween.Hash(
			"x", destination.x, "z", destination.z, 
			"time", time, "easetype", iTween.EaseType.linear, 
			"oncomplete", "TriggerAreaReachedMessage"));
	}
	
	private void HomingDragonReached (Transform target) {
		if (!dragonReached) {
			dragonReached = true;
			homing.enabled = false;
			SendMessage("DragonReachedMessage");
		}
	}
	
	public void AlignToDragon (GameObject dragon) {
		// Places the knight fightingOffsetX from the dragon on its current side, with random z
		// jitter: a dragon at x 5, z 2 and a knight at x 3 give x 4 and a z between 1 and 3.
		bool leftFacing = transform.position.x <= dragon.transform.position.x;
		float x = leftFacing ? dragon.transform.position.x - fightingOffsetX : dragon.transform.position.x + fightingOffsetX;
		float z = dragon.transform.position.z + Random.Range(-zRandomOffset, zRandomOffset);
		
		Vector3 alignmentPosition = new Vector3(x, dragon.transform.position.y, z);
		float time = GetTimeToTravel(alignmentPosition, walkSpeed);
		
		iTween.MoveTo (gameObject, iTween.Hash(
			"x", alignmentPosition.x, "z", alignmentPosition.z, 
			"time", time, "easetype", iTween.EaseType.linear, 
			"oncomplete", "TriggerAlignmentPositionReached"));
	}
	
	private void TriggerAlignmentPositionReached () {
		SendMessage("AlignmentPositionReachedMessage");
	}
	
	protected override void OnUpdate () {
		if (homingDragon) {
			modelController.FaceTo(dragon.transform.position);
		}
	}
	
	public override void Pause () {
		if (!paused) {
			iTween.Pause(gameObject);
			paused = true;
			homingEnabled = homing.enabled;
			homing.enabled = false;
		}
		
		// The timer is re-armed on every call, even when already paused, so each hit restarts the
		// pause timer.
		pauseTimer.Active = true;
		pauseTimer.ResetTime();
	}
	
	protected override void UnPause () {
		if (paused) {
			iTween.Resume(gameObject);
			paused = false;
			homing.enabled = homingEnabled;
		}
	}
	
	public override void CancelPause () {
		if (paused) {
			iTween.Resume(gameObject);
			paused = false;
			homing.enabled = homingEnabled;
			
			pauseTimer.Active = false;
			pauseTimer.ResetTime();
		}	
	}
}
