/*
 * Moves the object towards target at speed units per second. It either faces the target and moves
 * along its own forward axis, or slides along the world-space direction without turning. Within
 * hitDistance it raises TargetReached and can schedule its own destruction. During that delay
 * Update keeps running, so the event can fire again on later frames.
 */
using UnityEngine;

public class HomingScript : MonoBehaviour {
	
	public Transform target;
	public float speed = 1.0f;
	public bool autoDestroyAtTarget = true;
	public float autoDestoryDelay;
	public float hitDistance = 1.0f;
	public bool turnToTarget = true;
	
	public delegate void TargetReachedHandler( Transform target );
	public event TargetReachedHandler TargetReached;
	
	void Update () {
		if (target == null)
			return;
		if ( turnToTarget ) {
			MoveWithTurn();
		} else {
			MoveWithoutTurn();
		}
		if (Vector3.Distance (transform.position,target.position) <= hitDistance) {
			if ( TargetReached != null ) {
				TargetReached( target );
			}
			if ( autoDestroyAtTarget ) {
				Destroy (gameObject, autoDestoryDelay);
			}
		}
	}
	
	void MoveWithTurn() {
		transform.LookAt(target);
		transform.Translate(Vector3.forward *Time.deltaTime * speed);
	}
	
	void MoveWithoutTurn() {
		Vector3 direction = target.position - transform.position;
		direction.Normalize();
		transform.Translate(direction * Time.deltaTime * speed, Space.World);
	}
	
}
