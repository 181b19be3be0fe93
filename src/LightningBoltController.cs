/*
 * Plays a sound, spawns a pooled bolt effect from this object to target, and turns the target into
 * its electric form. A timer then fires KillHero after timeToShow seconds. KillHero removes this
 * object and the effect, applies up to hitPointsDamage hits through whichever killing script the
 * target has, restores the target's normal form and adds one to the chain count. Update must keep
 * ticking the timer for any of this to happen.
 */
using UnityEngine;

public class LightningBoltController : MonoBehaviour {
	
	
	public Transform lightningBoltPrefab;
	private Timer timer;
	public Transform target;
	public float timeToShow = 0.3f;
	private GameObject electricHero;
	
	public int hitPointsDamage;
	
	private Transform lightningBoltTransform;
	
	
	void Start () {
		this.audio.Play();
		lightningBoltTransform = PoolManager.Pools["Particles"].Spawn(lightningBoltPrefab,this.transform.position,Quaternion.identity);
		LightningBolt lightningBolt = lightningBoltTransform.GetComponent<LightningBolt>();
		lightningBolt.target = target;
		lightningBolt.zigs = GetNumberOfZigs();
		lightningBolt.StartEmit();
		
		timer = new Timer();
		timer.Time = timeToShow;
		timer.AutoOff = true;
		timer.TimeIsUpEvent += new Timer.TimeDelegate(KillHero);
		timer.Active = true;
		
		electricHero = target.GetComponent<AbstractHeroCoordinator>().CreateElectricHero();
	}
	
	private int GetNumberOfZigs() {
		float distance = Vector3.Distance(target.transform.position,transform.position);
		// The bolt gets 12.5 zigs per unit of distance, so a target 4 units away gets 50 zigs.
		return Mathf.RoundToInt(distance * 12.5f);
	}
	
	private void KillHero() {
		// A target destroyed during the delay compares equal to null in Unity, so only cleanup is
		// done.
		if ( target == null ) { 
			Destroy(gameObject);
			PoolManager.Pools["Particles"].Despawn( lightningBoltTransform );
			Destroy(electricHero);
			return;
		}
		Destroy(gameObject);
		PoolManager.Pools["Particles"].Despawn( lightningBoltTransform );
		
		HeroKillingScript killScript = target.GetComponent<HeroKillingScript>();
		HeroKillingScript2 killScript2 = target.GetComponent<HeroKillingScript2>();
		
		// Each hit costs one point and hitting stops early once the hero is dead. A value of 23
		// means at most 23 HeroHit calls.
		int counter = hitPointsDamage;
		// If the target has both scripts, only the first one is used.
		if ( killScript != null ) {
			while ( ( !killScript.Dead ) && ( counter > 0 ) ) {
				killScript.HeroHit();
				counter--;
			}
		} else if( killScript2 != null ) {
			while ( ( !killScript2.Dead ) && ( counter > 0 ) ) {
				killScript2.HeroHit();
				counter--;
			}
		}
		target.GetComponent<AbstractHeroCoordinator>().DestroyElectricHero();
		
		Managers.Objects.Achievements.HeroesChainedInRow++;
	}
	
	void Update () {
	timer.Update(Time.deltaTime);
	}
}
