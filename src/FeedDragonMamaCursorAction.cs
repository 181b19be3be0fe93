/*
 * Finds the first dragon that is hungry and has had no food sent, while any food remains, and
 * queues a cursor move to it followed by a direct click on its coordinator.
 */
using UnityEngine;

public class FeedDragonMamaCursorAction : AbstractMamaCursorAction {
	
	// the chose dragon
	private GameObject chosenDragon;
	
	public override bool CanBePerformed() {
		foreach(GameObject dragon in Managers.Objects.DragonManager.GetAllDragons()) {
			DragonCoordinator comp = dragon.GetComponent<DragonCoordinator>();
			bool isHungry = comp.IsHungry;
			bool foodWasSent = comp.FoodSent;
			// This check does not depend on the dragon, so with no food left every dragon is
			// skipped and false is returned.
			bool canStillReceiveFood = Managers.Food.HasAnyFood();
			if(isHungry && !foodWasSent && canStillReceiveFood) {
				// feed him!
				chosenDragon = dragon;
				return true;
			}
		}
		
		// no dragon
		return false;
	}

	protected override void FillQueue() {
		if(chosenDragon == null) {
			AddMicroAction(WaitMicroAction.Time(0.1f));
			return;
		}
		
		MoveCursorMicroAction moveAction = MoveCursorMicroAction.Create(CursorMover, chosenDragon.transform.position);
		// The coordinator is fetched again here from the cached dragon object.
		FeedDragonMicroAction feedAction = FeedDragonMicroAction.Dragon(chosenDragon.GetComponent<DragonCoordinator>());
		
		AddMicroAction(moveAction);
		AddMicroAction(feedAction);
	}
}
