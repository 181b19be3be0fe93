/*
 * Hits one egg by calling its mouse-down handler directly and reports done at once, so Stop has
 * nothing to halt.
 */
using UnityEngine;

public class HitEggMicroAction : AbstractMicroAction {
	
	// the hit egg
	private EggScript egg;
	
	private HitEggMicroAction() {
	}
	
	public static HitEggMicroAction Egg(EggScript egg) {
		return new HitEggMicroAction{egg = egg};
	}

	public override void Perform() {
		// hit egg
		egg.OnMouseDown();
		TriggerMicroActionDone();
	}

	public override void Stop() {
		// not implemented
	}
}
