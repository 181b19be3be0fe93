using UnityEngine;

/**
 * The mama cursor implementation.
 * Controls <c>MamaCursorMover</c> and automatics of mama cursor in general.
 */
public class MamaCursorSpell : AbstractSpell {
	
	// the control and ai FSMs
	public PlayMakerFSM controlFSM;
	public PlayMakerFSM aiFSM;
	
	// the two levels of actions
	public AbstractMamaCursorAction[] mamaDragonActionsLvl2;
	public AbstractMamaCursorAction[] mamaDragonActionsLvl1;
	
	// the current mama dragon's actions
	private AbstractMamaCursorAction[] mamaDragonActions;
	
	// the current action
	private AbstractMamaCursorAction nextMamaCursorAction;
	
	// this cursor's mover
	private MamaCursorMover cursorMover;
	
	/// <summary>
	/// Subscriptions are added here and never removed in this class. RefreshLevel runs once so the
	/// action array is set before the first DecideWhatNext.
	/// </summary>
	private void Start() {
		// register to main events
		Managers.Objects.CaveGameManager.NightStarted += NightStarted;
		Managers.Player.MamaCursor2Upgraded += RefreshLevel;
		RefreshLevel();
	}
	
	// refreshes this spell when it's level has changed
	private void RefreshLevel() {
		if(Managers.Player.MamaCursor2Upgrade) {
			mamaDragonActions = mamaDragonActionsLvl2;
			return;
		}
		mamaDragonActions = mamaDragonActionsLvl1;
	}
	
	// this spell's cast method
	public override void CastSpell() {
		controlFSM.Fsm.Event("CAST_SPELL");
		TriggerSpellCast();
	}
	
	// obtains the necessary parameters for functionality
	public void ObtainData() {
		// get mover
		cursorMover = aiFSM.FsmVariables.GetFsmGameObject("MamaCursor").Value.GetComponent<MamaCursorMover>();
		// assign mover to actions
		foreach(AbstractMamaCursorAction action in mamaDragonActionsLvl1) {
			// Both levels get the mover, so an upgrade after ObtainData needs no second call.
			// ObtainData must run before any action is performed.
			action.CursorMover = cursorMover;
		}
		foreach(AbstractMamaCursorAction action in mamaDragonActionsLvl2) {
			action.CursorMover = cursorMover;
		}
	}
	
	// decides the next action
	public void DecideWhatNext() {
		// The first action whose CanBePerformed is true wins, so array order is the priority list.
		// If none qualifies, ACTION_NOT_CHOSEN is sent.
		for(int i = 0; i < mamaDragonActions.Length; i++) {
			if(mamaDragonActions[i].CanBePerformed()) {
				nextMamaCursorAction = mamaDragonActions[i];
				aiFSM.Fsm.Event("ACTION_CHOSEN");
				return;
			}
		}
		aiFSM.Fsm.Event("ACTION_NOT_CHOSEN");
	}
	
	// starts the action
	public void PerformNextAction() {
		// Subscribe before Perform, because an action with an empty or instant queue raises
		// ActionDone inside Perform.
		nextMamaCursorAction.ActionDone += ActionDone;
		nextMamaCursorAction.Perform();
	}
	
	// called when the action finishes
	private void ActionDone() {
		// Unhooked because the same action instance is reused, and a second subscription would
		// send ACTION_DONE twice.
		nextMamaCursorAction.ActionDone -= ActionDone;
		nextMamaCursorAction = null;
		aiFSM.Fsm.Event("ACTION_DONE");
	}
	
	// stops the current action
	public void StopCurrentAction() {
		if(nextMamaCursorAction != null) {
			// Unhooked first so a stopped action never reports ACTION_DONE.
			nextMamaCursorAction.ActionDone -= ActionDone;
			nextMamaCursorAction.Stop();
			nextMamaCursorAction = null;
		}
	}
	
	// Update is called once per frame
	void Update() {
		if(nextMamaCursorAction != null) {
			nextMamaCursorAction.OnUpdate(Time.deltaTime);
		}
	}
	
	private void NightStarted() {
		controlFSM.Fsm.Event("NIGHT_STARTED"); // mama cursor finishes her job at night
	}
}
