/*
 * Shows one of two skinned models, left-facing or right-facing, chosen from a target's x position
 * or by explicit calls, and can hide both while remembering which one to restore.
 */
using UnityEngine;

public class DoubleModelController : MonoBehaviour {
	
	public GameObject leftModel;
	public GameObject rightModel;
	
	private SkinnedMeshRenderer leftSkinnedRenderer;
	private SkinnedMeshRenderer rightSkinnedRenderer;
	
	private bool leftVisibleBeforeHide = false;
	
	private bool isLeftFacing;
	
	private bool hidden = false;
	
	public bool IsLeftFacing {
		get {
			return isLeftFacing;
		}
	}
	
	private void SetModelToLeftModel(bool left){
		// Renderers are looked up on first use and cached.
		if(leftSkinnedRenderer == null){
			leftSkinnedRenderer = leftModel.GetComponentInChildren<SkinnedMeshRenderer>();
		}
		if(rightSkinnedRenderer == null){
			rightSkinnedRenderer = rightModel.GetComponentInChildren<SkinnedMeshRenderer>();
		}
		
		if(!hidden){
			leftSkinnedRenderer.enabled = left;
			rightSkinnedRenderer.enabled = !left;
		} else {
			// While hidden, only the facing to restore is recorded, so Show applies it later.
			leftVisibleBeforeHide = left;
		}
		
		isLeftFacing = left;
	}
	
	private bool IsFacingLeft(Vector3 targetPosition){
		// An equal x counts as left-facing; e.g. self at x 3 and target at x 3 selects the left
		// model.
		return transform.position.x >= targetPosition.x; 
	}
	
	public void FaceTo(Vector3 targetPosition){
		SetModelToLeftModel(IsFacingLeft(targetPosition));
	}
	
	public void FaceToLeft(){
		SetModelToLeftModel(true);
	}
	
	public void FaceToRight(){
		SetModelToLeftModel(false);
	}
	
	public void Hide(){
		hidden = true;
		leftVisibleBeforeHide = IsLeftFacing;
		// Renderers are fetched here too when no facing call has run yet.
		if(leftSkinnedRenderer == null){
			leftSkinnedRenderer = leftModel.GetComponentInChildren<SkinnedMeshRenderer>();
		}
		if(rightSkinnedRenderer == null){
			rightSkinnedRenderer = rightModel.GetComponentInChildren<SkinnedMeshRenderer>();
		}
		leftSkinnedRenderer.enabled = false;
		rightSkinnedRenderer.enabled = false;
	}
	
	public void Show(){
		// Show relies on the renderers already being cached, which Hide or any facing call
		// ensures.
		leftSkinnedRenderer.enabled = leftVisibleBeforeHide;
		rightSkinnedRenderer.enabled = !leftVisibleBeforeHide;
		hidden = false;
	}
}
