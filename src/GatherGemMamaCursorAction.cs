/*
 * Gathers a gem from the sweeping floor only while some cave chest is not full. No gem is cached:
 * FillQueue searches again, so it may target another gem than the one CanBePerformed saw, or none.
 */
using UnityEngine;

public class GatherGemMamaCursorAction : AbstractMamaCursorAction {

	public override bool CanBePerformed() {
		GemScript chosenGem = Managers.Objects.SweepingFloor.GetComponentInChildren<GemScript>();
		bool caveChestsFull = Managers.Objects.ChestManager.GetNotFullCaveChest() == null;
		return chosenGem != null && !caveChestsFull;
	}

	protected override void FillQueue() {
		GemScript chosenGem = Managers.Objects.SweepingFloor.GetComponentInChildren<GemScript>();
		
		if(chosenGem == null) {
			AddMicroAction(WaitMicroAction.Time(0.1f));
			return;
		}

		// The position is read as the queue is filled; the cursor moves to it even if the gem
		// moves later.
		Vector3 gemPos = chosenGem.transform.position;
		GemPickUp gemPickUp = chosenGem.gameObject.GetComponent<GemPickUp>();

		MoveCursorMicroAction moveAction = MoveCursorMicroAction.Create(CursorMover, gemPos);
		GatherGemMicroAction gatherGemAction = GatherGemMicroAction.Gem(gemPickUp);
		
		AddMicroAction(moveAction);
		AddMicroAction(gatherGemAction);
	}
}
