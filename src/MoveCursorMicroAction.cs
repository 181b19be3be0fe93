/*
 * Moves the shared cursor mover to a fixed target. Unlike the click actions, it reports done only
 * when the mover raises CursorMoveFinished.
 */
using UnityEngine;

public class MoveCursorMicroAction : AbstractMicroAction {
	
	// this action's cursor mover
	private MamaCursorMover mover;
	
	// the target position
	private Vector3 target;
	
	private MoveCursorMicroAction() {
	}
	
	public static MoveCursorMicroAction Create(MamaCursorMover mover, Vector3 target) {
		return new MoveCursorMicroAction{mover = mover, target = target};
	}
	
	public override void Perform() {
		mover.CursorMoveFinished += Done;
		mover.MoveCursorTo(target);
	}
	
	private void Done() {
		// Unsubscribing first stops later moves by the same mover from finishing this action
		// again.
		mover.CursorMoveFinished -= Done;
		TriggerMicroActionDone();
	}

	public override void Stop() {
		mover.StopMovement();
		mover.CursorMoveFinished -= Done;
	}
}
