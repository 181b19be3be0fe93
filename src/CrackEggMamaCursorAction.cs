/*
 * Chooses the egg of the first nest holding one, then queues a move to it followed by one hit and
 * one delay for each click the egg needs.
 */
using UnityEngine;

public class CrackEggMamaCursorAction : AbstractMamaCursorAction {
	
	// the egg
	private EggScript chosenEgg;
	
	public float delayBetweenCracks = 0.2f;
	
	public override bool CanBePerformed() {
		NestScript[] nests = Managers.Objects.Nests.GetComponentsInChildren<NestScript>();
		foreach(NestScript nest in nests) {
			if(nest.Egg !=  null) {
				chosenEgg = nest.Egg;
				return true;
			}
		}
		
		return false;
	}

	protected override void FillQueue() {
		if(chosenEgg == null) {
			AddMicroAction(WaitMicroAction.Time(0.1f));
			return;
		}
		
		MoveCursorMicroAction move = MoveCursorMicroAction.Create(CursorMover, chosenEgg.transform.position);
		AddMicroAction(move);
		// With clicksToCrack 3 and delay 0.2 the queue is move, hit, wait, hit, wait, hit, wait:
		// seven micro actions, ending on a wait.
		for(int i = 0; i < chosenEgg.clicksToCrack; i++) {
			AddMicroAction(HitEggMicroAction.Egg(chosenEgg));
			AddMicroAction(WaitMicroAction.Time(delayBetweenCracks));
		}
		
		
	}
}
