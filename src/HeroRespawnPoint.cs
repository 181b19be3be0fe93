/*
 * Scene marker that holds the waypoints a hero starts from, shown in the editor with a gizmo icon.
 */
using UnityEngine;

public class HeroRespawnPoint : MonoBehaviour {

	public WayPoint[] startingWaypoints;

    void OnDrawGizmos()
    {
        Gizmos.DrawIcon(transform.position, "heroRespawnGizmo.png");
    }
}
