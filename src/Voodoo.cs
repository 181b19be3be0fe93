/*
 * Pushes the rigidbody along x on start, then while hovered pushes it away from the cursor's x
 * position.
 */
using UnityEngine;
	
public class Voodoo : MonoBehaviour {
	
	public float force = 5;
	private float additionalForce = .005f;
	
	public int startingForce = 100;
	
	private void Start() {
		rigidbody.AddForce(new Vector3(startingForce, 0, 0));
		}
	private void OnMouseOver () {
		Vector3 pos = CursorManager.Instance.cursorHandler.transform.position;
		int dir = transform.position.x > pos.x ? 1: -1;
		
		rigidbody.AddForce(dir * force * Vector3.right);
		// Force grows 0.005 per hovered frame and is never reset.
		force += additionalForce;
	}
}
