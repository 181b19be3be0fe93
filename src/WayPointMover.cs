/*
 * Moves the object through waypoints in order at constant speed using iTween on x and z only. Go
 * starts at index 0 and first places the object at the first waypoint. Each leg raises
 * NextWaypointScheduled with its target, and iTween's oncomplete calls WayPointReached, which
 * advances the index and starts the next leg. When no next waypoint exists, LastWaypointReached is
 * raised.
 */
using UnityEngine;

public class WayPointMover : MonoBehaviour {
	
	public WayPoint[] waypoints;
	public bool useRandom = true;
	public float speed = 1;

	private int actualWaypointIndex;

	public delegate void NextWayPointHandler(Vector3 position);
	public event NextWayPointHandler NextWaypointScheduled;
	
	public delegate void LastWayPointHandler();
	public event LastWayPointHandler LastWaypointReached;
	
	private void Start () 
	{
		this.actualWaypointIndex = 0;
	}
	
	public void Go()
	{
		this.actualWaypointIndex = 0;
		this.Go(this.actualWaypointIndex);
	}
	
	private void Go(int actualWP)
	{
		// With three waypoints, legs start at indices 0 and 1 and index 2 ends the route; with
		// zero or one waypoint the end is raised at once.
		if (actualWP < waypoints.Length -1)
		{
			this.GoBetweenWaypoints(waypoints[actualWP], waypoints[actualWP + 1]);	
		}
		else
		{
			if (this.LastWaypointReached != null) this.LastWaypointReached();
		}
	}
	
	private void GoBetweenWaypoints(WayPoint wpFrom, WayPoint wpTo)
	{
		// With useRandom, a new point within each waypoint's radius is picked every leg; the start
		// point matters only on the first leg.
		Vector3 actualPosition = (this.useRandom) ? wpFrom.GetRandomXZPointGlobal() : wpFrom.transform.position;
		Vector3 nextPosition = (this.useRandom) ? wpTo.GetRandomXZPointGlobal() : wpTo.transform.position;
		
		if (this.actualWaypointIndex == 0)
		{
			this.transform.position = actualPosition;
		}
		
		// Duration is distance over speed, so 4 units at speed 2 take 2 seconds; the distance
		// includes y even though y is not tweened.
		float time = this.GetTimeToTravel(this.transform.position, nextPosition, this.speed);
		
		iTween.MoveTo(this.gameObject, iTween.Hash("x", nextPosition.x, "z", nextPosition.z, "time", time, "easetype", iTween.EaseType.linear,
									   "oncomplete", "WayPointReached"));
		
		if (this.NextWaypointScheduled != null) this.NextWaypointScheduled(nextPosition);
	}
	
	/// <summary>
	/// Gets the time to travel the given distance with the given speed.
	/// </summary>
    private float GetTimeToTravel(Vector3 target, float speed)
	{
		return GetTimeToTravel(this.transform.position, target, speed);
	}
	
	/// <summary>
	/// Gets the time to travel the given distance with the given speed.
	/// </summary>
	/// <returns>
	/// Returns the time in seconds needed to travel the distance.
	/// </returns>
    private float GetTimeToTravel(Vector3 start, Vector3 target, float speed )
	{			
		float distance = Vector3.Distance(start, target);
		
		return distance / speed;			
	}
	
	/// <summary>
	/// Called by name through iTween's oncomplete message, which keeps the chain of legs going.
	/// </summary>
	private void WayPointReached()
	{
		this.actualWaypointIndex++;
		this.Go(this.actualWaypointIndex);
	}
}
