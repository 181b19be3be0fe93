/*
 * Feeds one dragon by calling its coordinator's mouse-down handler directly and reports done at
 * once, so Stop has nothing to halt.
 */
using UnityEngine;

public class FeedDragonMicroAction : AbstractMicroAction {
	
	// the fed dragon
	private DragonCoordinator dragon;
	
	private FeedDragonMicroAction() {
	}
	
	public static FeedDragonMicroAction Dragon(DragonCoordinator dragon) {
		return new FeedDragonMicroAction{dragon = dragon};
	}
	
	public override void Perform() {
		dragon.OnMouseDown();
		TriggerMicroActionDone();
	}

	public override void Stop() {
		// not implemented
	}
}
