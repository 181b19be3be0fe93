/*
 * Loads the scene named sceneName on the on signal; off does nothing.
 */
using UnityEngine;

public class LoadSceneAction : AbstractAction {
	
	public string sceneName;
	
	protected override void DoTriggerOn ()
	{
		Application.LoadLevel(sceneName);
	}
	protected override void DoTriggerOff ()
	{
		
	}
}
