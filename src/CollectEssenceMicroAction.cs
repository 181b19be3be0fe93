/*
 * Collects one essence by calling its click handler directly and reports done at once, so it spans
 * no frames and Stop has nothing to halt.
 */
using UnityEngine;

public class CollectEssenceMicroAction : AbstractMicroAction {
	
	// the essence object
	private HeroEssence essence;
	
	private CollectEssenceMicroAction() {
	}
	
	public static CollectEssenceMicroAction Essence(HeroEssence essence) {
		return new CollectEssenceMicroAction{essence = essence};
	}
	
	public override void Perform() {
		essence.ModelClicked();
		TriggerMicroActionDone();
	}

	public override void Stop() {
		// not implemented
	}
}
