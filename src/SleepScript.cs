/*
 * Puts a dragon to sleep and wakes it, showing a pooled zzz bubble while it is asleep. WakeUp
 * removes the bubble and, after the waking-up animation length, sends WokenUp to the object's
 * components. HungerScript and MakeGemScript handle WokenUp by re-enabling themselves.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(DragonAnimator))]
public class SleepScript : MonoBehaviour {

	private DragonAnimator animator;
	
	private Transform zzzIcon;
	
	private bool sleeping = false;
	public bool Sleeping {
		get {
			return sleeping;
		}
	}
	
	private GameObject nest;
	public GameObject Nest {
		get {
			return nest;
		}
		set {
			nest = value;
		}
	}
	
	private void Start() {
		animator = gameObject.GetComponent<DragonAnimator>();
	}
	
	public void FallAsleep()
	{
		animator.AnimSleep();
		// Returns any bubble left from an earlier call before spawning another, so repeated
		// FallAsleep calls keep a single icon.
		if (zzzIcon != null)
		{
			zzzIcon.parent = PoolManager.Pools["Misc"].group;
			PoolManager.Pools["Misc"].Despawn(zzzIcon);
			zzzIcon = null;
		}
		
		zzzIcon = PoolManager.Pools["Misc"].Spawn(Managers.Prefabs.zzzIconPrefab);
		zzzIcon.parent = transform.FindChild("BubblePoint");
		zzzIcon.localPosition = Vector3.zero;
		
		sleeping = true;
	}
	
	public void WakeUp()
	{
		sleeping = false;
		animator.AnimWakeUp();
		if (zzzIcon != null)
		{
			zzzIcon.parent = PoolManager.Pools["Misc"].group;
			PoolManager.Pools["Misc"].Despawn(zzzIcon);
			zzzIcon = null;
		}

		StartCoroutine(TriggerWokenUp());
	}
	
	private IEnumerator TriggerWokenUp() {
		yield return new WaitForSeconds(animator.GetLenghtOfWakingUpAnim());
		// DontRequireReceiver lets this run without an error on objects that have no WokenUp
		// handler.
		SendMessage("WokenUp", SendMessageOptions.DontRequireReceiver);
	}
}
