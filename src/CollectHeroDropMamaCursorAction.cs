/*
 * Targets the first hero drop under the sweeping floor. CanBePerformed caches it, and FillQueue
 * queues a cursor move to it and then a collect.
 */
using UnityEngine;

public class CollectHeroDropMamaCursorAction : AbstractMamaCursorAction {
	
	// the chosen drop
	private HeroDropItemScript chosenDrop;
	
	public override bool CanBePerformed() {
		chosenDrop = Managers.Objects.SweepingFloor.GetComponentInChildren<HeroDropItemScript>();
		return chosenDrop != null;
	}

	protected override void FillQueue() {
		// With no cached drop, the action only waits 0.1 seconds before it reports done.
		if(chosenDrop == null) {
			AddMicroAction(WaitMicroAction.Time(0.1f));
			return;
		}
		
		// The move target is the drop position when Perform runs, not when it was chosen.
		MoveCursorMicroAction moveAction = MoveCursorMicroAction.Create(CursorMover, chosenDrop.transform.position);
		CollectHeroDropMicroAction collectAction = CollectHeroDropMicroAction.Drop(chosenDrop);
		
		AddMicroAction(moveAction);
		AddMicroAction(collectAction);
	}
}
