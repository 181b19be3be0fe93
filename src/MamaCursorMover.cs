/*
 * Moves its object with iTween, either to a target point or along endless random three-point paths
 * near its current position. A finished targeted move raises CursorMoveFinished. MoveCursorTo and
 * StopMovement both clear the idle state, so a later FloatIdly starts a fresh path.
 */
using UnityEngine;

public class MamaCursorMover : MonoBehaviour
{
	public float speed = 15f;
	public iTween.EaseType easeType = iTween.EaseType.easeOutQuad;
	public float idleSpeed = 5f;
	/// <summary>
	/// Each idle path point lies within this distance of the position where that path starts.
	/// </summary>
	public float idleFloatingRadius = 3f;
	
	private bool idlyFloating = false;
	
	public delegate void MamaCursorMoverHandler();
	public event MamaCursorMoverHandler CursorMoveFinished;
	
	public void MoveCursorTo(Vector3 position) {
		idlyFloating = false;
		Camera cam = Managers.Objects.CaveCamera;
		Vector3 p = cam.WorldToScreenPoint(position);
		// Reprojects the target through the cave camera, so the cursor keeps the same screen spot
		// but sits 3 units beyond the near clip plane.
		position = cam.ScreenToWorldPoint(new Vector3(p.x, p.y, cam.nearClipPlane + 3));
		// iTween calls MoveDone by name on this object when the move completes.
		iTween.MoveTo(gameObject, iTween.Hash("position", position, "speed", speed, "easetype", easeType, "oncomplete", "MoveDone"));
	}
	
	private void MoveDone() {
		if (CursorMoveFinished != null) {
			CursorMoveFinished();
		}
	}
	
	public void StopMovement() {
		iTween.Stop(gameObject);
		idlyFloating = false;
	}
	
	public void FloatIdly() {
		// The flag keeps repeated calls from restarting a running path; IdleFloatingDone clears it
		// and immediately starts a new path.
		if (!idlyFloating) {
			idlyFloating = true;
			Vector3 a = transform.position + Random.insideUnitSphere * idleFloatingRadius;
			Vector3 b = transform.position + Random.insideUnitSphere * idleFloatingRadius;
			Vector3 c = transform.position + Random.insideUnitSphere * idleFloatingRadius;
			Vector3[] path = new Vector3[3] { a, b, c };
			iTween.MoveTo(gameObject, iTween.Hash("path", path, "speed", idleSpeed, "easetype", iTween.EaseType.linear, "oncomplete", "IdleFloatingDone"));
		}
	}
	
	private void IdleFloatingDone() {
		idlyFloating = false;
		FloatIdly();
	}
}
