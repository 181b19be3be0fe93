/*
 * Saves the game through the cave game manager on the on signal.
 */
using UnityEngine;

public class SaveActualProfileAction : AbstractAction {
	
	protected override void DoTriggerOn ()
	{
		Managers.Objects.CaveGameManager.SaveGame();
	}
	protected override void DoTriggerOff ()
	{
	}
}
