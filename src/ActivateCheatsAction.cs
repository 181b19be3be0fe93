/*
 * Toggles all cheat components and key-press triggers on this same GameObject (not its children)
 * together. An on signal activates the cheats and clears each key trigger's deactivated flag, and
 * an off signal reverses both.
 */
using UnityEngine;

public class ActivateCheatsAction : AbstractAction {
	
	protected override void DoTriggerOn ()
	{
		AbstractCheat[] cheats = GetComponents<AbstractCheat>();
		foreach(AbstractCheat cheat in cheats)
		{
			cheat.Activated = true;
		}
		KeyPressedTrigger[] keyTriggers = GetComponents<KeyPressedTrigger>();
		foreach(KeyPressedTrigger keyTrigger in keyTriggers)
		{
			keyTrigger.deactivated = false;
		}
	}
	protected override void DoTriggerOff ()
	{
		AbstractCheat[] cheats = GetComponents<AbstractCheat>();
		foreach(AbstractCheat cheat in cheats)
		{
			cheat.Activated = false;
		}
		KeyPressedTrigger[] keyTriggers = GetComponents<KeyPressedTrigger>();
		foreach(KeyPressedTrigger keyTrigger in keyTriggers)
		{
			keyTrigger.deactivated = true;
		}
	}
}
