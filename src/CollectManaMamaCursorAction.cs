/*
 * Targets the first mana ball under the sweeping floor, but only while some mana tree is not full.
 * FillQueue then queues a cursor move to the ball and a collect.
 */
using UnityEngine;

public class CollectManaMamaCursorAction : AbstractMamaCursorAction {
	
	// the chosen mana ball
	private ManaBallCollectable chosenMana;
	
	public override bool CanBePerformed() {
		chosenMana = Managers.Objects.SweepingFloor.GetComponentInChildren<ManaBallCollectable>();
		// The ball is cached even when the tree check fails, so chosenMana may be set while this
		// returns false.
		return Managers.Mana.GetNonFullManaTree() != null && chosenMana != null;
	}

	protected override void FillQueue() {
		if(chosenMana == null) {
			AddMicroAction(WaitMicroAction.Time(0.1f));
			return;
		}
		
		MoveCursorMicroAction moveAction = MoveCursorMicroAction.Create(CursorMover, chosenMana.transform.position);
		CollectManaMicroAction collectAction = CollectManaMicroAction.Mana(chosenMana);
		
		AddMicroAction(moveAction);
		AddMicroAction(collectAction);
	}
}
