/*
 * Lets a placed object be picked up and moved while the shared EditManager is in edit mode. A
 * click starts dragging through FollowCursor and saves the current position; a second click drops
 * the object only if no collider overlaps its trigger, otherwise a cant-place marker stays shown
 * and dragging continues. Leaving edit mode while dragging puts the object back where it started.
 * The shared EditManager.Editing flag allows one drag at a time, and listeners on the same object
 * get EditingEntered, EditingExited or EditingCancelled by SendMessage.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(EditSwapScript))]
[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(BoxCollider))]
[RequireComponent(typeof(FollowCursor))]
public class PositionEditableScript : MonoBehaviour {

	private bool editing = false;
	
	/// <summary>
	/// Number of colliders currently inside this trigger; placing is allowed only when it is zero.
	/// </summary>
	private int underLayingColliders = 0;
	private FollowCursor followCursor;
	private Vector3 originalPosition;
	public GameObject cantPlacePrefab;
	
	private GameObject cantPlaceObject;
	private Transform dayParent;
	
	public Color denyColor = Color.red;
	
	public Vector3 cantPlaceOffset = Vector3.zero;
	public Vector3 cantPlaceScale = Vector3.one;
	
	// Use this for initialization
	void Start () {
		Managers.Objects.EditManager.AddEditable(this);
		
		this.followCursor = this.GetComponent<FollowCursor>();
		this.followCursor.useGrid = true;
		this.followCursor.gridSize = new Vector3(0.5f, 1, 1);
		this.followCursor.projectingCamera = Managers.Objects.NightCamera;
		this.followCursor.enabled = false;
		
		BoxCollider coll = this.GetComponent<BoxCollider>();
		// Triggers report overlaps without pushing; the kinematic Rigidbody without gravity below
		// lets OnTriggerEnter and OnTriggerExit fire while the object stays where it is put.
		coll.isTrigger = true;
		Vector3 v3 = coll.size;
		v3.z = 3.5f;
		coll.size = v3;
		
		Rigidbody rigid = this.GetComponent<Rigidbody>();
		rigid.useGravity = false;
		rigid.isKinematic = true;
	}
	
	public void OnDestroyMe()
	{
		this.StartCoroutine(RemoveEditable());
	}
	
	private IEnumerator RemoveEditable()
	{
		// Removal from EditManager happens on the next frame, not during the OnDestroyMe call.
		yield return 0;
		Managers.Objects.EditManager.RemoveEditable(this);
	}
	
	//Events from EditManager
	public void OnEditEnter()
	{
	}
	
	public void OnEditExit()
	{
		// Edit mode ending mid-drag cancels the move and restores originalPosition.
		if (editing) CancelToEditableMode();
	}
	
	//Unity Events
	public void OnMouseDown()
	{
		if (Managers.Objects.EditManager.InEditMode)
		{
			if (editing)
			{
				// A click over an overlapping spot is ignored and the object keeps following the
				// cursor.
				if (CanPlace() == true)
				{
					SetToEditableMode();
				}
			}
			else if (!Managers.Objects.EditManager.Editing)
			{
				// Reached only when no other editable is dragging, since Editing is shared through
				// EditManager.
				SetToEditingMode();
			}
		}
	}
	
	
	public void OnMouseEnter()
	{
		if (Managers.Objects.EditManager.InEditMode)
		{
			CursorManager.Instance.ShowMoveCursor();
		}
	}
	
	public void OnMouseExit()
	{
		CursorManager.Instance.ShowDefaultCursor();
	}

	//EDIT STUFF
	public void SetToEditingMode()
	{
		// Trigger enters are counted even while idle, so the count is cleared before dragging
		// starts.
		this.underLayingColliders = 0;
		
		this.editing = true;
		Managers.Objects.EditManager.Editing = true;
		this.followCursor.enabled = true;
		// Kept so CancelToEditableMode can return the object here.
		this.originalPosition = this.transform.position;
		
		Managers.Audio.Dugh.Play();
		
		if(GameUtils.PARTICLES_ON)
			PoolManager.Pools["Misc"].Spawn(Managers.Prefabs.smokePlumePrefab, this.transform.position + new Vector3(0,1,-1), Quaternion.Euler( new Vector3(30, 0, (float)Random.Range(0, 359))) );
		
		this.SendMessage("EditingEntered", SendMessageOptions.DontRequireReceiver);
	}
	
	private void SetToEditableMode()
	{
		SetToEditableMode(this.transform.position);
		
		this.SendMessage("EditingExited", SendMessageOptions.DontRequireReceiver);
	}
	
	private void CancelToEditableMode()
	{
		// The marker may still be up on cancel, since it only hides itself once every overlap has
		// left.
		HideCantPlace();
		
		this.underLayingColliders = 0;
		
		this.SetToEditableMode(this.originalPosition);
		
		this.SendMessage("EditingCancelled", SendMessageOptions.DontRequireReceiver);
	}
	
	private void SetToEditableMode(Vector3 targetPosition)
	{
		this.editing = false;
		Managers.Objects.EditManager.Editing = false;
		this.followCursor.enabled = false;
		this.transform.position = targetPosition;
		
		Managers.Audio.Dugh.Play();

		if(GameUtils.PARTICLES_ON)
			PoolManager.Pools["Misc"].Spawn(Managers.Prefabs.smokePlumePrefab, this.transform.position + new Vector3(0,1,-1), Quaternion.Euler( new Vector3(30, 0, (float)Random.Range(0, 359))) );
	}
	
	//Collision
	private void OnTriggerEnter(Collider other)
	{
		// Counts whether or not editing; only the marker depends on editing.
		this.underLayingColliders++;
		if (this.editing)
		{
			ShowCantPlace();
		}
	}
	
	private void OnTriggerExit(Collider other)
	{
		if (this.underLayingColliders > 0) this.underLayingColliders--;
		// The marker goes away only when the last overlapping collider has left.
		if (this.editing && CanPlace())
		{
			HideCantPlace();
		}
	}
	
	//CantPlace stuff
	private bool CanPlace()
	{
		return (this.underLayingColliders == 0);
	}
	
	private void ShowCantPlace()
	{
		// At most one marker exists; parenting it keeps it on the object while dragging, with
		// offset and scale in local space.
		if (this.cantPlaceObject == null)
		{
			this.cantPlaceObject = (GameObject)Instantiate(this.cantPlacePrefab);
			
			this.cantPlaceObject.transform.parent = this.transform;
			
			this.cantPlaceObject.transform.localPosition = this.cantPlaceOffset;
			this.cantPlaceObject.transform.localScale = this.cantPlaceScale;
		}
	}
	
	private void HideCantPlace()
	{
		if (this.cantPlaceObject != null)
		{
			// Once destroyed the field compares equal to null, so the next ShowCantPlace makes a
			// fresh marker.
			Destroy(this.cantPlaceObject);
		}
	}
}
