/*
 * Moves this object each frame to where the mouse ray hits the EditPlane layer, optionally snapped
 * to the nearest grid point, plus an offset.
 */
using UnityEngine;

public class FollowCursor : MonoBehaviour {
	
	public bool useGrid = false;
	
	public Camera projectingCamera;

	public Vector3 gridSize = new Vector3(1, 1, 1);

	public Vector3 objectOffset = Vector3.zero;
	
	void Start () {
		if(projectingCamera == null){
			projectingCamera = Camera.main;
		}
	}
	
	void Update () {
		Vector3 projectedPoint = GetProjectedPointOnPlane( Input.mousePosition);

		if(useGrid){
			projectedPoint = TranslateToGrid(projectedPoint);
		}
		
		transform.position = projectedPoint + objectOffset;
	}
	
	private Vector3 TranslateToGrid(Vector3 position){
		float x = position.x;
		float y = position.y;
		float z = position.z;
		
		x /= gridSize.x;
		y /= gridSize.y;
		z /= gridSize.z;
		
		// Snaps to the nearest multiple of each grid axis; e.g. x 2.7 with grid 2 gives 1.35,
		// which rounds to 1 and returns 2.
		float xr = Mathf.Round(x);
		float yr = Mathf.Round(y);
		float zr = Mathf.Round(z);
		
		return new Vector3(xr * gridSize.x, yr * gridSize.y, zr * gridSize.z);
	}
	
	private Vector3 GetProjectedPointOnPlane(Vector3 screenPoint){
		Ray ray = projectingCamera.ScreenPointToRay(screenPoint);
		
		Debug.DrawRay(ray.origin, ray.direction * 100, Color.yellow);
		
		RaycastHit hit;
		int LayerToLookFor = 1 << LayerMask.NameToLayer("EditPlane");
		
		
		if( Physics.Raycast(ray, out hit, Mathf.Infinity,  LayerToLookFor)){
			return hit.point;
		}
		
		// With no hit, the object goes to the origin plus the offset.
		return Vector3.zero;
	}

}
