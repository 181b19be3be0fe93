/*
 * Runs a mage's cycle of walking to random cast points and throwing ice bolts at a random dragon.
 * At each point the mage picks a new target and subscribes to its DragonDiedEvent. A coroutine
 * then faces the dragon, starts the cast animation, spawns a homing bolt after castIceBoltDelay
 * and walks on once the full cast clip has played. A bolt's first arrival freezes the dragon and
 * may leave an ice cube, while the dragon's death or the mage's departure ends the bolt's homing;
 * onRun, set by RunAway, keeps the coroutine from casting or walking on.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(MageWalkingScript))]
[RequireComponent(typeof(MageAnimator))]
[RequireComponent(typeof(HeroKillingScript2))]
[RequireComponent(typeof(DoubleModelController))]
public class MageCoordinator : AbstractHeroCoordinator {
	private MageAnimator anim;
	private MageWalkingScript walk;
	private DoubleModelController modelController;
	
	private bool onRun;
	
	public GameObject iceBoltHitParticles;
	public GameObject iceBoltPrefab;
	private Transform iceBolt;
	
	public GameObject iceCubePrefab;
	
	private GameObject targetDragon;
	private bool iceBoltHitTarget;
	
	public float castIceBoltDelay = 3f;
	
	void Start () {
		anim = GetComponent<MageAnimator>();
		abAnim = anim;
		walk = GetComponent<MageWalkingScript>();
		abWalk = walk;
		modelController = GetComponent<DoubleModelController>();
	}
	
	public override void GoOnMission(WayPoint[] startingWaypoints) {
		walk.WalkToArea(startingWaypoints);
		anim.AnimWalk();
	}

	private void DradonDied (GameObject dragon) {
		DestroyIceBolt();
	}
	
	private void DestroyIceBolt() {
		if (iceBolt != null) {
			iceBolt.GetComponent<ManualTrigger>().SendTriggerOnManually();
			iceBolt.GetComponent<HomingScript>().enabled = false;
			iceBolt.GetComponent<HomingScript>().target = null;
		}
	}
	
	void CastPointReached () {
		if (targetDragon != null) {
			// The previous target's subscription is dropped first, so only the current target's
			// death reaches DradonDied.
			targetDragon.GetComponent<DragonCoordinator>().DragonDiedEvent -= DradonDied;
		}
		
		targetDragon = ChooseTargetDragon();
		
		if (targetDragon != null) {
			targetDragon.GetComponent<DragonCoordinator>().DragonDiedEvent += DradonDied;
		}
		
		if (targetDragon == null) {
			walk.WalkToNextCastingPoint();
		} else {
			StartCoroutine(CastCoroutine());
		}
	}
	
	private IEnumerator CastCoroutine () {
		modelController.FaceTo(targetDragon.transform.position);
		anim.AnimCast();
		yield return new WaitForSeconds(castIceBoltDelay);
		
		if (!onRun)
			CastSpell();
		
		// Waits out the rest of the cast clip: a 5-second clip with a 3-second delay waits 2 more
		// seconds.
		yield return new WaitForSeconds(anim.GetLengthOfCastAnim() - castIceBoltDelay);
		
		if (!onRun) {
			walk.WalkToNextCastingPoint();
			anim.AnimWalk();
		}
	}
	
	private GameObject ChooseTargetDragon () {
		if (Managers.Objects.DragonManager.GetAllDragons() == null || Managers.Objects.DragonManager.GetAllDragons().Count == 0)
			return null;
		
		int a = Random.Range(0, Managers.Objects.DragonManager.GetAllDragons().Count);
		return Managers.Objects.DragonManager.GetAllDragons()[a];
	}
		
	private void CastSpell () {
		if (targetDragon == null)
			return;
		
		iceBoltHitTarget = false;
		iceBolt = PoolManager.Pools["Particles"].Spawn(iceBoltPrefab.transform, transform.position, Quaternion.identity);
		iceBolt.GetComponent<HomingScript>().target = targetDragon.transform;
		iceBolt.GetComponent<HomingScript>().TargetReached += IceBoltHit;
	}
	
	private void IceBoltHit (Transform target) {
		// Only the first TargetReached of each cast counts, and CastSpell resets the flag.
		if (!iceBoltHitTarget) {
			iceBoltHitTarget = true;
			iceBolt.GetComponent<ManualTrigger>().SendTriggerOnManually();
			
			Instantiate(iceBoltHitParticles, target.transform.position, Quaternion.identity);
			// An ice cube is created only when Freeze returns true, and it is handed to the dragon
			// through IceCube.
			if (targetDragon.GetComponent<DragonCoordinator>().Freeze()) {
				GameObject ice = (GameObject)Instantiate(iceCubePrefab);
				ice.transform.position = targetDragon.transform.position;
				targetDragon.GetComponent<DragonCoordinator>().IceCube = ice;
			}
		}
	}
	
	void RunAwayReached () {
		TriggerHeroLeft();
		
		DestroyElectricHero();
		DestroyIceBolt();
		Destroy(gameObject, 0.5f);
	}

	protected override void HeroKilled () {
		base.HeroKilled();
		
		CreateHeroEssence();
		RunAway();
	}
	
	void HeroHitMessage () {
		anim.AnimHit();
		walk.Pause();
	}
	
	public override void RunAway () {
		MakeMageNonClickable();
		
		onRun = true;
		// Ends a running cast, so its first magic ball is removed and the second one never
		// appears.
		anim.StopCast();
		anim.AnimRun();
		walk.RunAway();
		
		TriggerHeroOnRun();
	}
	
	private void MakeMageNonClickable () {
		GetComponentInChildren<BoxCollider>().size = new Vector3(0.01f, 0.01f, 0.01f);
	}
}
