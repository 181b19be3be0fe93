/*
 * Hits the given hero once if the reference is not null, then reports done at once, so queued hits
 * still complete after the hero is gone.
 */
using UnityEngine;

public class HitHeroMicroAction : AbstractMicroAction {
	
	// the killed hero
	private AbstractHeroCoordinator hero;
	
	private HitHeroMicroAction() {
	}
	
	public static HitHeroMicroAction Hero(AbstractHeroCoordinator hero) {
		return new HitHeroMicroAction{hero = hero};
	}

	public override void Perform() {
		// hit hero
		if(hero != null) {
			hero.HeroHit();
		}
		TriggerMicroActionDone();
	}

	public override void Stop() {
		// not implemented
	}
}
