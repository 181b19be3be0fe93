using UnityEngine;

/// <summary>
/// Tries to collect one mana ball and reports done at once, whatever the outcome, so it spans no
/// frames and Stop has nothing to halt.
/// </summary>
public class CollectManaMicroAction : AbstractMicroAction {
	
	// the mana ball
	private ManaBallCollectable mana;
	
	private CollectManaMicroAction() {
	}
	
	public static CollectManaMicroAction Mana(ManaBallCollectable mana) {
		return new CollectManaMicroAction{mana = mana};
	}
	
	public override void Perform() {
		mana.TryCollect();
		TriggerMicroActionDone();
	}

	public override void Stop() {
		// not implemented
	}
}
