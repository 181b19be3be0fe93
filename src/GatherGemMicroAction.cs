using UnityEngine;

/// <summary>
/// Picks up one gem through its GemPickUp component and reports done at once, whatever the outcome,
/// so Stop has nothing to halt.
/// </summary>
public class GatherGemMicroAction : AbstractMicroAction {

	// the gem pickup object
	private GemPickUp gemPickUp;
	
	private GatherGemMicroAction() {}

	public static GatherGemMicroAction Gem(GemPickUp gem) {
		return new GatherGemMicroAction{gemPickUp = gem};
	}

	public override void Perform() {
		gemPickUp.TryToPickUp();
		TriggerMicroActionDone();
	}

	public override void Stop() {
		// not implemented
	}
}
