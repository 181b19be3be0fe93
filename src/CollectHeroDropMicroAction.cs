/*
 * Collects one drop by calling its mouse-down handler directly and reports done at once, so it
 * spans no frames and Stop has nothing to halt.
 */
using UnityEngine;

public class CollectHeroDropMicroAction : AbstractMicroAction {
	
	// the dropped item
	private HeroDropItemScript drop;
	
	private CollectHeroDropMicroAction() {
	}
	
	public static CollectHeroDropMicroAction Drop(HeroDropItemScript drop) {
		return new CollectHeroDropMicroAction{drop = drop};
	}
	
	public override void Perform() {
		drop.OnMouseDown();
		TriggerMicroActionDone();
	}

	public override void Stop() {
		// not implemented
	}
}
