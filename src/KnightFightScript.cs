/*
 * Holds the dragon set by Fight and cleared by StopFight, and DealDamage passes this knight's
 * coordinator and damage to that dragon's GotHit.
 */
using UnityEngine;

public class KnightFightScript : MonoBehaviour {
	private DragonCoordinator dragon;
	
	public float damage = 3f;
	public float X;
	
	public void Fight (DragonCoordinator dragon) {
		this.dragon = dragon;
	}

	public void DealDamage () {
		dragon.GotHit(gameObject.GetComponent<KnightCoordinator>(), damage);
	}

	public void StopFight () {
		dragon = null;
	}
}
