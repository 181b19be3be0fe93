using UnityEngine;
using System.Collections;

public class CoinCannonHandler : MonoBehaviour {
	
	// array of cannons
	public CoinCannon[] cannons;
	/// <summary>
	/// Kept across calls, so a new barrage also avoids the cannon that fired last in the previous
	/// one.
	/// </summary>
	private CoinCannon lastCoinCannon;
	
	// how many cannons to shoot
	public int cannonsToShoot = 5;
	
	public float delayBetweenCannons = 7f; // number is roughly duration from fsms
	
	public void FireCannons() {
		StartCoroutine(FireCannonsCoroutine());
	}
	
	private IEnumerator FireCannonsCoroutine() {
		// Defaults: 5 cannons × 7 s = 35 s, including the wait after the last shot.
		for(int i = 0; i < cannonsToShoot; i++) {	
			// randomize until different cannon
			CoinCannon chosenCoinCannon;
			// Rerolls until the pick differs from the previous cannon. With a single cannon,
			// repeats are allowed so the loop ends. The array must not be empty.
			do {
				chosenCoinCannon = GetRandomCannon();
			} while(cannons.Length > 1 && chosenCoinCannon == lastCoinCannon);
			// fire
			chosenCoinCannon.FireCoins();
			// delay until next cannon
			lastCoinCannon = chosenCoinCannon;
			
			yield return new WaitForSeconds(delayBetweenCannons);
		}
	}
	
	private CoinCannon GetRandomCannon() {
		return cannons[UnityEngine.Random.Range(0, cannons.Length)];
	}
}
