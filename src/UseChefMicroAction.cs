/*
 * Uses the chef by calling its mouse-down handler directly and reports done at once, so Stop has
 * nothing to halt.
 */
using UnityEngine;

public class UseChefMicroAction : AbstractMicroAction {
	
	// the chef
	private ChefScript chef;
	
	private UseChefMicroAction() {
	}
	
	public static UseChefMicroAction Chef(ChefScript chef) {
		return new UseChefMicroAction{chef = chef};
	}

	public override void Perform() {
		// use chef
		chef.OnMouseDown();
		TriggerMicroActionDone();
	}

	public override void Stop() {
		// not implemented
	}
}
