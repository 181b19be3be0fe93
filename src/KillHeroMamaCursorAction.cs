using UnityEngine;

public class KillHeroMamaCursorAction : AbstractMamaCursorAction {
	
	// chosen hero. Stored when the action selects if it can be performed
	private AbstractHeroCoordinator chosenHero;
	
	// delay between mama hits
	public float delayBetweenHits = 0.1f;
	
	public override bool CanBePerformed() {
		foreach(AbstractHeroCoordinator hero in Managers.Objects.HeroManager.GetAllHeroes()) {
			// Skips heroes on the run and heroes outside heroArea, tested on the XZ plane.
			if(!(hero.IsOnRun) && Managers.Display.IsPointInAreaXZ(hero.transform.position, Managers.Display.heroArea)) {
				chosenHero = hero;
				return true;
			}
		}
		
		// no hero
		return false;
	}

	protected override void FillQueue() {
		if(chosenHero == null) {
			AddMicroAction(WaitMicroAction.Time(0.1f));
			return;
		}
		
		// Get the number of lives of the chosen hero
		HeroKillingScript script1 = chosenHero.GetComponent<HeroKillingScript>();
		HeroKillingScript2 script2 = chosenHero.GetComponent<HeroKillingScript2>();
		// If both scripts exist, script2's lives win. With neither, only the move is queued.
		int lives = 0;
		if(script1 != null) {
			lives = script1.ActualLives;
		}
		if(script2 != null) {
			lives = script2.ActualLives;
		}
		
		MoveCursorMicroAction moveAction = MoveCursorMicroAction.Create(CursorMover, chosenHero.transform.position);
		
		AddMicroAction(moveAction);
		// For example, 3 lives give 3 hits with 0.1 s waits after each.
		for(int i = 0; i < lives; i++) {
			AddMicroAction(HitHeroMicroAction.Hero(chosenHero));
			AddMicroAction(WaitMicroAction.Time(delayBetweenHits));
		}
	}
}
