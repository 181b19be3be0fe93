/*
 * Moves a mage along its entry waypoints, then between random points of the walking area with
 * linear iTween moves, and sends CastPointReached after each move. When the waypoint mover
 * finishes while onRun is set, it sends RunAwayReached instead; when entry ends, it starts the
 * first move itself.
 */
using UnityEngine;

public class MageWalkingScript : AbstractHeroWalkingScript {
	private Area walkingArea;
	
	public float walkSpeed = 1.3f;
	
	protected override void OnStart () {
		walkSpeed = Managers.Objects.Difficulty.GetBanditSpeed(walkSpeed);
		walkingArea = Managers.Objects.WalkingArea.GetComponent<Area>();
	}
	
	public void WalkToArea (WayPoint[] waypoints) {
		onRun = false;
		incomingWaypoints = waypoints;
		mover.useRandom = true;
		mover.waypoints = waypoints;
		mover.speed = walkSpeed;
		mover.Go();
	}
	
	protected override void LastWaypointReached () {
		if (onRun) {
			SendMessage("RunAwayReached");
		} else {
			WalkToNextCastingPoint();
		}
	}
	
	public void WalkToNextCastingPoint () {
		Vector3 destination = walkingArea.GetRandomPositionFromArea();
		
		modelController.FaceTo(destination);
		float time = GetTimeToTravel(destination, walkSpeed);
		
		iTween.MoveTo (gameObject, iTween.Hash(
			"x", destination.x, "z", destination.z, 
			"time", time, "easetype", iTween.EaseType.linear, 
			"oncomplete", "TriggerCastPointReached"));
	}
	
	private void TriggerCastPointReached () {
		SendMessage("CastPointReached");
	}
}
