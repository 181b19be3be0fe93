/*
 * Drives a knight's behaviour through messages from its walking and killing components. Reaching
 * the area picks a random dragon to home in on, reaching that dragon starts alignment and calls
 * its Fight, and reaching the alignment point faces the dragon and starts attacking. The handlers
 * share targetDragon and onRun, and a DragonDiedEvent subscription clears the target and sends the
 * knight wandering. HeroKilled stops the fight and runs away, and RunAwayReached destroys the
 * object after 0.5 seconds.
 */
using UnityEngine;

[RequireComponent(typeof(DoubleModelController))]
[RequireComponent(typeof(KnightAnimator))]
[RequireComponent(typeof(HeroKillingScript2))]
[RequireComponent(typeof(KnightWalkingScript))]
[RequireComponent(typeof(KnightFightScript))]
public class KnightCoordinator : AbstractHeroCoordinator {
	private KnightAnimator anim;
	private KnightWalkingScript walk;
	private HeroKillingScript2 killer;
	private KnightFightScript fight;
	
	private DoubleModelController modelController;
	
	private GameObject targetDragon;
	
	private bool onRun;
	
	void Start () {
		anim = GetComponent<KnightAnimator>();
		abAnim = anim;
		walk = GetComponent<KnightWalkingScript>();
		abWalk = walk;
		killer = GetComponent<HeroKillingScript2>();
		fight = GetComponent<KnightFightScript>();
		
		modelController = GetComponent<DoubleModelController>();
	}
	
	public override void GoOnMission(WayPoint[] startingWaypoints) {
		walk.WalkToArea(startingWaypoints);
		anim.AnimWalk();
	}
	
	void AreaReachedMessage () {
		targetDragon = ChooseTargetDragon();
		
		if (targetDragon == null) {
			walk.WalkToRandomArea();
		} else {
			targetDragon.GetComponent<DragonCoordinator>().DragonDiedEvent += DragonDied;
			walk.WalkToDragon(targetDragon);
		}
	}
	
	private void DragonDied (GameObject dragon) {
		targetDragon.GetComponent<DragonCoordinator>().DragonDiedEvent -= DragonDied;
		targetDragon = null;
		
		// A fleeing knight only clears its target, so running away is not replaced by wandering.
		if (onRun)
			return;
			
		fight.StopFight();
		anim.StopAttack();
		anim.AnimWalk();
		walk.WalkToRandomArea();
	}
	
	void DragonReachedMessage () {
		// The target is null here when it died while the knight was homing in, so the knight
		// wanders and picks a target again when it arrives.
		if (targetDragon == null) {
			walk.WalkToRandomArea();
			return;
		}
		
		walk.AlignToDragon(targetDragon);
		targetDragon.GetComponent<DragonCoordinator>().Fight(this);
	}
	
	void AlignmentPositionReachedMessage () {
		if (targetDragon == null) {
			walk.WalkToRandomArea();
			return;
		}
		
		modelController.FaceTo(targetDragon.transform.position);
		anim.AnimAttack();
		fight.Fight(targetDragon.GetComponent<DragonCoordinator>());
	}
	
	private GameObject ChooseTargetDragon () {
		if (Managers.Objects.DragonManager.GetAllDragons() == null || Managers.Objects.DragonManager.GetAllDragons().Count == 0)
			return null;
		
		// Int Random.Range excludes the upper bound: with 3 dragons the index is 0, 1 or 2.
		int a = Random.Range(0, Managers.Objects.DragonManager.GetAllDragons().Count);
		return Managers.Objects.DragonManager.GetAllDragons()[a];
	}
	
	void RunAwayReached () {
		TriggerHeroLeft();
		DestroyElectricHero();
		Destroy(gameObject, 0.5f);
	}
	
	protected override void HeroKilled () {
		base.HeroKilled();
		
		fight.StopFight();
		anim.StopAttack();
		
		CreateHeroEssence();
		RunAway();
	}
	
	void HeroHitMessage () {
		anim.AnimHit();
		walk.Pause();
	}
	
	public override void RunAway () {
		onRun = true;
		MakeKnightNonClickable();
		anim.AnimRun();
		
		walk.RunAway();
		
		TriggerHeroOnRun();
	}
	
	private void MakeKnightNonClickable () {
		// Shrinks the first BoxCollider among the children to a 0.01-unit cube, which leaves
		// almost nothing to hit.
		GetComponentInChildren<BoxCollider>().size = new Vector3(0.01f, 0.01f, 0.01f);
	}
	
	public override void DestroyElectricHero () {
		base.DestroyElectricHero();
		
		// A living knight resumes the course its pause interrupted, heading toward the target if
		// it still has one.
		if (!killer.Dead) {
			walk.CancelPause();
			
			if (targetDragon != null) {
				walk.WalkToDragon(targetDragon);
			} else {
				walk.WalkToRandomArea();
			}
		}
	}
}
