/*
 * Holds a gem's type and spawn state. On Start it points the trigger forwarders of the
 * "view/@model" child at this root object. It also offers delayed switching of the animation and
 * of every child MeshRenderer. Despawning re-enables GemPickUp, reparents the gem to the "Gems"
 * pool group and returns it to the pool only if the pool still counts it as spawned.
 */
using UnityEngine;
using System.Collections;

public class GemScript : MonoBehaviour {
	
	#region PUBLIC VARIABLES
	public GEM_TYPE type;
	
	[HideInInspector]
	public bool spawned = false;
	
	private bool chosenByFrog = false;
	#endregion
	
	#region GETTERS AND SETTERS
	public bool ChosenByFrog
	{
		get {return chosenByFrog;}
		set {chosenByFrog = value;}
	}
	#endregion
	
	private void Start()
	{
		// The forwarders sit on the model child. Pointing them at the root lets trigger events
		// reach the gem's scripts.
		Transform child = transform.FindChild("view/@model");
		
		ForwardTriggerToGameObjectAction[] actions = child.GetComponents<ForwardTriggerToGameObjectAction>();
		
		foreach (ForwardTriggerToGameObjectAction action in actions)
		{
			action.gameObjectToForward = this.gameObject;
		}
	}
	
	public void DisableAnimation(float delay)
	{
		StartCoroutine(DisableAnimationCoroutine(delay));
	}
	
	private IEnumerator DisableAnimationCoroutine(float delay)
	{
		yield return new WaitForSeconds(delay);
		
		this.animation.enabled = false;
	}
	
	public void DisableRenderer(float delay)
	{
		StartCoroutine(EnableRendererCoroutine(delay, false));
	}
	
	public void EnableRenderer(float delay)
	{
		StartCoroutine(EnableRendererCoroutine(delay, true));
	}
	
	/// <summary>
	/// After the delay, all MeshRenderers in the hierarchy are switched together, including ones
	/// added after the call.
	/// </summary>
	private IEnumerator EnableRendererCoroutine(float delay, bool enable)
	{
		yield return new WaitForSeconds(delay);
		
		foreach (MeshRenderer renderer in this.GetComponentsInChildren<MeshRenderer>())
		{
			renderer.enabled = enable;
		}
	}
	
	private void SweepingFloor()
	{
		DespawnGem();
	}
	
	/// <summary>
	/// Re-enabling GemPickUp makes the gem collectable again the next time the pool reuses it.
	/// </summary>
	public void DespawnGem()
	{
		// reset the pick up script
		GetComponent<GemPickUp>().enabled = true;

		// reset the parent (which was the chest before)
		transform.parent = PoolManager.Pools["Gems"].group;
		
		// despawn the gem
		if (PoolManager.Pools["Gems"].IsSpawned(transform))
		{
			PoolManager.Pools["Gems"].Despawn(transform);
		}
		this.spawned = false;
	}
	
	/// <summary>
	/// The pool reuse resets the frog-choice flag, so a recycled gem starts unclaimed.
	/// </summary>
	private void OnSpawned()
	{
		this.spawned = true;
		this.ChosenByFrog = false;
	}
}
