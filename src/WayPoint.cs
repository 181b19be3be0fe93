using UnityEngine;

public class WayPoint : MonoBehaviour {

	public float radius = 1;

	/// <summary>
	/// Gets a randomized point in the area surrounded by the WayPoint.
	/// </summary>
	public Vector3 GetRandom3DPointLocal()
	{
		// Local means an offset from the waypoint's position; its rotation and scale are not
		// applied.
		Vector3 point = Random.insideUnitSphere;
		
		return point * this.radius;
	}
	
	/// <summary>
	/// Gets a global randomized point in the area surrounded by the WayPoint.
	/// </summary>
	public Vector3 GetRandom3DPointGlobal()
	{
		return this.transform.position + this.GetRandom3DPointLocal();
	}
	
	/// <summary>
	/// Gets a randomized point in the area surrounded by the WayPoint. The ground - point will be given.
	/// </summary>
	public Vector3 GetRandomXZPointLocal()
	{
		Vector2 randomPoint = Random.insideUnitCircle;
		
		// The circle's y becomes z, so the point lies flat at the waypoint's own height.
		Vector3 point = new Vector3(randomPoint.x, 0, randomPoint.y);
		
		return point * this.radius;
	}
	
	/// <summary>
	/// Gets a global randomized point in the area surrounded by the WayPoint. The ground - point will be given.
	/// </summary>
	public Vector3 GetRandomXZPointGlobal()
	{
		return this.transform.position + this.GetRandomXZPointLocal();
	}
	
	void OnDrawGizmos() 
	{
		Gizmos.DrawIcon(this.transform.position, "waypointIcon.png");
	}
	
	void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.yellow;
        // Shows the radius used for random points.
        Gizmos.DrawWireSphere(transform.position, radius);
    }
}
