/*
 * Targets the first essence found under the sweeping floor. CanBePerformed caches it, and
 * FillQueue queues a cursor move to it and then a collect.
 */
using UnityEngine;

public class CollectEssenceMamaCursorAction : AbstractMamaCursorAction {
	
	// the chosen essence
	private HeroEssence chosenEssence;
	
	public override bool CanBePerformed() {
		chosenEssence = Managers.Objects.SweepingFloor.GetComponentInChildren<HeroEssence>();
		return chosenEssence != null;
	}

	protected override void FillQueue() {
		// With no cached essence, the action only waits 0.1 seconds before it reports done.
		if(chosenEssence == null) {
			AddMicroAction(WaitMicroAction.Time(0.1f));
			return;
		}
		
		// The move target is the essence position when Perform runs, not when it was chosen.
		MoveCursorMicroAction moveAction = MoveCursorMicroAction.Create(CursorMover, chosenEssence.transform.position);
		CollectEssenceMicroAction collectAction = CollectEssenceMicroAction.Essence(chosenEssence);
		
		AddMicroAction(moveAction);
		AddMicroAction(collectAction);
	}
}
