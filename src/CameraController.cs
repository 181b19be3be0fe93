/*
 * Places this object and a look target along two iTween paths at one shared 0–1 position and aims
 * this object at the look path, driven by a PlayMaker FSM float while animating, otherwise by the
 * slider or SetPercentage.
 */
using UnityEngine;
 
 public class CameraController : MonoBehaviour {
 	
 	public Transform[] movePath;
 	public Transform[] lookPath;
 	public Transform lookTarget;
 	
 	/// <summary>
 	/// Starts at 0, so a percentage of 0 on the first frame causes no placement.
 	/// </summary>
 	private float oldPercentage; // to check if we have to move
 	public float percentage;
 	
 	public PlayMakerFSM fsm;
	public bool showSlider = true;
	
	private bool animate = true;
 	
 	void OnGUI () {
		if(showSlider){
			percentage = GUI.VerticalSlider (new Rect (Screen.width - 20, 20, 15, Screen.height - 40), percentage, 1.0f, 0.0f);
			GUI.TextArea(new Rect(Screen.width - 70,Screen.height - 40, 50, 20), string.Empty + percentage);
		}
 	}
 	
 	// Update is called once per frame
 	void Update () {
		if(animate){
			// While animating, this overwrites any slider or SetPercentage value every frame until
			// StopAnimate is called.
			percentage = fsm.FsmVariables.GetFsmFloat("percentage").Value;
		}
 		// on percentage change then move the object on the path
 		// and update the camera projection
 		if(oldPercentage != percentage){
 			iTween.PutOnPath(gameObject, movePath, percentage);
 			iTween.PutOnPath(lookTarget, lookPath, percentage);
 			transform.LookAt(iTween.PointOnPath(lookPath, percentage));
 			oldPercentage = percentage;
 		}
 	}
	
	public void SetPercentage(float p){
		percentage = Mathf.Clamp01(p);
	}
	
	public void StopAnimate(){
		animate = false;
	}
	
	public void StartAnimate(){
		animate = true;
	}
	
 	void OnDrawGizmos () {
 		Gizmos.color = Color.black;
 		Gizmos.DrawLine(transform.position, lookTarget.position);
 		
 		iTween.PutOnPath(gameObject, movePath, percentage);
 		iTween.PutOnPath(lookTarget, lookPath, percentage);
 		transform.LookAt(iTween.PointOnPath(lookPath, percentage));
 		
 	}
}
