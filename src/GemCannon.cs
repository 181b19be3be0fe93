/*
 * Fires one pooled gem after a delay, driven by a Timer that the owner must advance through
 * OnUpdate each frame. Fire arms the timer; on expiry the gem is spawned at a holding spot, then
 * after 0.3 seconds placed at the left or right fire point and pushed with that side's force.
 * Collect and despawn events are hooked on spawn and removed by either handler.
 */
using UnityEngine;
using System;
using System.Collections;
using HutongGames.PlayMaker;

public class GemCannon {
	
	private Vector3 firePositionLeft, fireForceLeft;
	private Vector3 firePositionRight, fireForceRight;
	
	private Timer timer;
	
	private SpriteManager coinSpriteManager;
	private int gemValue = 50;

	public int GemValue {
		get {
			return gemValue;
		}
		set {
			gemValue = value;
		}
	}
	
	private GemCannon() {
		// initialize timer
		timer = new Timer();
		timer.AutoOff = true;
		timer.TimeIsUpEvent += FireGem;
		// The timer starts inactive, so no gem is fired before Fire is called.
		timer.Active = false;
	}
	
	public static GemCannon FromPositionAndForce(SpriteManager coinSpriteManager, Vector3 positionLeft, Vector3 forceLeft, Vector3 positionRight, Vector3 forceRight) {
		return new GemCannon{
			coinSpriteManager = coinSpriteManager,
			firePositionLeft = positionLeft,
			fireForceLeft = forceLeft,
			firePositionRight = positionRight,
			fireForceRight = forceRight
		};
	}
	
	public void OnUpdate(float tpf) {
		timer.Update(tpf);
	}

	public void Fire(float time) {
		timer.Time = time;
		timer.Active = true;
	}
	
	private void FireGem() {
		IncomeCoin gem = MakeCoin(Managers.Prefabs.partyGem, GemValue);
		// The coroutine runs on the gem's own component because GemCannon is not a MonoBehaviour
		// and cannot start one itself.
		gem.StartCoroutine(AssignGemCoroutine(gem));
	}
	
	// late assignment of position and force
	private IEnumerator AssignGemCoroutine(IncomeCoin gem) {
		yield return new WaitForSeconds(0.3f);
		// assign side
		float rHit = UnityEngine.Random.value;
		// Values above 0.5 pick the left side and the rest the right, so each side is about
		// equally likely.
		if(rHit > 0.5f) {
			gem.transform.position = firePositionLeft;
			gem.rigidbody.AddForce(fireForceLeft);
		} else {
			gem.transform.position = firePositionRight;
			gem.rigidbody.AddForce(fireForceRight);
		}
	}
	
	private IncomeCoin MakeCoin(Transform coinPrefab, int coinValue) {
		Transform coin = PoolManager.Pools["Misc"].Spawn(coinPrefab);
		
		coinSpriteManager.AddSprite(coin.FindChild("view").gameObject);
		
		IncomeCoin cs = coin.GetComponent<IncomeCoin>();
		cs.Value = coinValue;
		cs.JeweleryCoin = false;
		cs.CollectMeAudio = Managers.Audio.Cash;
		
		// A holding spot at height 100; AssignGemCoroutine moves the gem to a fire point 0.3
		// seconds later.
		cs.transform.position = new Vector3(0, 100, 0);
		
		FsmVector3 vec3Var = cs.GetComponent<PlayMakerFSM>().FsmVariables.GetFsmVector3("collectMeTarget");
		vec3Var.Value = new Vector3(0f, 7f, -25f);
		
		// hook income
		HookGem(cs);
		
		return cs;
	}
	
	// income events
	private void GemCollected(IncomeCoin gem) {
		Managers.Audio.Yess.Play();
		UnhookGem(gem);
	}
	
	private void GemDespawned(IncomeCoin gem) {
		UnhookGem(gem);
	}
	
	private void HookGem(IncomeCoin gem) {
		gem.IncomeCoinCollected += GemCollected;
		gem.IncomeCoinDespawned += GemDespawned;
	}
	
	private void UnhookGem(IncomeCoin gem) {
		gem.IncomeCoinCollected -= GemCollected;
		gem.IncomeCoinDespawned -= GemDespawned;
	}
}
