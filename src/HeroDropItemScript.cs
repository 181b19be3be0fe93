/*
 * A clickable dropped item that turns into money when clicked. The click spawns evaporate
 * particles, adds a random amount to the player's money, shows a "+N" icon and plays a cash sound.
 * Both clicking and a floor sweep despawn the item's parent through the "DropItems" pool, one
 * frame later.
 */
using UnityEngine;
using System.Collections;

public class HeroDropItemScript : MonoBehaviour {
	
	public int moneyMin = 1;
	public int moneyMax = 2;
	
	private bool canBeCollected = true;
	
	public bool CanBeCollected
	{
		get {return canBeCollected;}
	}

	#region CLICKABLE
	public void OnMouseDown()
	{
		if (!this.CanBeCollected)
		{
			return;
		}
		if(GameUtils.PARTICLES_ON)
		{
			PoolManager.Pools["Particles"].Spawn(Managers.Prefabs.evaporateParticles, transform.position, Quaternion.identity);
		}
		
		DespawnItem();
		
		// The int overload of Random.Range excludes its upper bound, hence the +1. With the
		// defaults 1 and 2, the result is 1 or 2.
		int money = UnityEngine.Random.Range(moneyMin, moneyMax + 1);
		Managers.Player.Money += money;
		
		// Show feedback icon:
		Transform icon = PoolManager.Pools["Misc"].Spawn(Managers.Prefabs.goldInfoIcon, transform.position + new Vector3(0,1,-1), Quaternion.Euler(30,0,0));
		icon.GetComponent<GraphicalInfoText>().SetText("+" + money);
		
		Managers.Audio.Cash.Play();
	}
	#endregion
	
	#region EVENT HANDLERS
	private void SweepingFloor()
	{
		DespawnItem();
	}	
	#endregion
	
	private void DespawnItem()
	{	
		// kind of workaround for pickup-order-breaks-misc-hero-essence bug
		StartCoroutine(DespawnItemCoroutine());	
	}
	
		/// <summary>
		/// The flag is cleared at once, so further clicks during the waiting frame are ignored.
		/// After one frame, the parent transform, not this one, is moved under the pool group and
		/// despawned.
		/// </summary>
		private IEnumerator DespawnItemCoroutine()
		{
			canBeCollected = false;
			yield return 0;
			transform.parent.parent = PoolManager.Pools["DropItems"].group;
			
			// despawn the item
			PoolManager.Pools["DropItems"].Despawn(transform.parent);
		}
	
	/// <summary>
	/// Pool reuse makes the item clickable again.
	/// </summary>
	private void OnSpawned()
	{
		canBeCollected = true;
	}

}
