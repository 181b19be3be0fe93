/*
 * Spawns a burst of pooled coins at this object's position and pushes each with a fixed force, one
 * coroutine per FireCoins call. Gold or silver is chosen once per burst, so every coin in it
 * shares one kind and value.
 */
using UnityEngine;
using System.Collections;
using HutongGames.PlayMaker;

public class CoinCannon : MonoBehaviour {
	
	// the coin sprite manager
	public SpriteManager coinSpriteManager;
	
	public int coinNumberMin = 5;
	public int coinNumberMax = 10;
	public Vector3 fireForce = new Vector3(300f, 1000f, 0f);
	
	public float goldCoinProbability = 0.5f;
	public float fireRate = 10f;
	
	public int goldCoinValue = 5;
	public int silverCoinValue = 1;
	
	// if coins are gold or silver, decided before coroutine starts
	private bool fireGoldCoin;
	
	// entry point
	public void FireCoins() {
		StartCoroutine(FireCoinsCoroutine());
	}
	
	// the actual firing process
	private IEnumerator FireCoinsCoroutine() {
		// Random.value lies in 0 to 1, so the default 0.5 gives roughly even odds; 0 means never
		// gold and 1 means always gold.
		fireGoldCoin = UnityEngine.Random.value < goldCoinProbability;
		
		// The int overload of Random.Range excludes its max, hence the +1: the defaults 5 and 10
		// give 5 to 10 coins inclusive.
		int count = UnityEngine.Random.Range(coinNumberMin, coinNumberMax + 1);
		
		IncomeCoin coin;
		
		for(int i = 0; i < count; i++) {
			coin = fireGoldCoin ? MakeGoldCoin() : MakeSilverCoin();
			// Force comes 0.03 seconds after spawning, and the next coin follows 1/fireRate
			// seconds later: at fireRate 10, about one coin every 0.13 seconds.
			yield return new WaitForSeconds(0.03f);
			coin.rigidbody.AddForce(fireForce);
			yield return new WaitForSeconds(1f / fireRate);
		}
	}
	
	// coin spawners
	private IncomeCoin MakeSilverCoin() {
		return MakeCoin(Managers.Prefabs.silverCoin, silverCoinValue);
	}
	
	private IncomeCoin MakeGoldCoin() {
		return MakeCoin(Managers.Prefabs.goldCoin, goldCoinValue);
	}
	
	// actual coin spawner
	private IncomeCoin MakeCoin(Transform coinPrefab, int coinValue) {
		Transform coin = PoolManager.Pools["Misc"].Spawn(coinPrefab);
		
		coinSpriteManager.AddSprite(coin.FindChild("view").gameObject);
		
		IncomeCoin cs = coin.GetComponent<IncomeCoin>();
		cs.Value = coinValue;
		cs.JeweleryCoin = false;
		cs.CollectMeAudio = Managers.Audio.Cash;
		
		cs.transform.position = transform.position;
		
		FsmVector3 vec3Var = cs.GetComponent<PlayMakerFSM>().FsmVariables.GetFsmVector3("collectMeTarget");
		vec3Var.Value = new Vector3(0f, 7f, -25f);
		
		return cs;
	}
}
