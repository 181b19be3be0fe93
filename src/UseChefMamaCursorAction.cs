using UnityEngine;

public class UseChefMamaCursorAction : AbstractMamaCursorAction {
	
	// the remaining time the chef must be recharged. Defaults to 10 seconds
	public float leaveChefBeforeNightTime = 10f;
	
	public override bool CanBePerformed() {
		ChefScript chef = Managers.Objects.Chef;
		bool chefRecharged = chef != null && chef.recharged;
		// True while at least 10 s remain by default. With 12 s left it can run; with 8 s left it
		// cannot.
		bool enoughTimeBeforeNight = Managers.Gui.clock.RemainingTimeToNight() >= leaveChefBeforeNightTime;
		// chef is recharged and night is not soon
		return chefRecharged && enoughTimeBeforeNight;
	}

	protected override void FillQueue() {
		ChefScript chef = Managers.Objects.Chef;
		// Checked again because the chef may have been used since selection.
		if(chef == null || !chef.recharged) {
			AddMicroAction(WaitMicroAction.Time(0.1f));
			return;
		}
		
		MoveCursorMicroAction moveAction = MoveCursorMicroAction.Create(CursorMover, chef.transform.position);
		UseChefMicroAction useChef = UseChefMicroAction.Chef(chef);

		AddMicroAction(moveAction);
		AddMicroAction(useChef);
	}
}
