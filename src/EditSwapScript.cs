using UnityEngine;

/*
 * Class to attach to items that can show up under the cave night or the editmode box.
 * Needs to refer to it's parent at start.
 */
public class EditSwapScript : MonoBehaviour {

	/// <summary>
	/// Set on entering edit mode; MoveToCave before any MoveToEdit assigns a null parent.
	/// </summary>
	private Transform caveParent;
	
	
	void Start () {
		// Handlers stay on the EditManager until OnDestroyMe is called.
		Managers.Objects.EditManager.EditModeEntered += MoveToEdit;
		Managers.Objects.EditManager.EditModeExited += MoveToCave;
	}
	
	private void MoveToEdit(){
		caveParent = transform.parent;
		// Local position is kept rather than world position, so the object keeps its layout
		// relative to the new parent.
		Vector3 pos = transform.localPosition;
		transform.parent = Managers.Objects.CaveNight.transform;
		transform.localPosition = pos;
	}
	
	private void MoveToCave(){
		Vector3 pos = transform.localPosition;
		transform.parent = caveParent;
		transform.localPosition = pos;
	}
	
	public void OnDestroyMe(){
		Managers.Objects.EditManager.EditModeEntered -= MoveToEdit;
		Managers.Objects.EditManager.EditModeExited -= MoveToCave;
	}
}
