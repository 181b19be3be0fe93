/*
 * Draws an editor gizmo at this object's position, either a sphere of sphereRadius or a box of
 * cubeSize, wireframe or solid, in the chosen color.
 */
using UnityEngine;

public class DrawGizmo : MonoBehaviour {
	
	public enum GIZMO_TYPE {
		SPHERE,
		CUBE
	}
	
	public GIZMO_TYPE gizmoType;
	
	public float sphereRadius = 0.5f;
	
	public Vector3 cubeSize = new Vector3(1,1,1);

	public bool wired = true;
	public Color color = Color.magenta;
	
	void OnDrawGizmos () {
		// The color is set before either branch so both shapes use it.
		Gizmos.color = color;
		if(gizmoType == GIZMO_TYPE.SPHERE){
			DrawSphere(transform.position, sphereRadius, wired);
		} else if(gizmoType == GIZMO_TYPE.CUBE){
			DrawCube(transform.position, cubeSize, wired);
		}
	}
	
	private void DrawSphere(Vector3 position, float radius, bool wired){
		if(wired){
			Gizmos.DrawWireSphere(position, radius);
		} else {
			Gizmos.DrawSphere(position, radius);
		}
	}
	
	private void DrawCube(Vector3 position, Vector3 size, bool wired){
		if(wired){
			Gizmos.DrawWireCube(position, size);
		} else {
			Gizmos.DrawCube(position, size);
		}
	}
}
