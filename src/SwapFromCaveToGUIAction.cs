/*
 * Reparents this object under the GUI and moves it to a GUI position derived from its cave
 * position.
 */
using UnityEngine;

public class SwapFromCaveToGUIAction : AbstractAction {
	
	public float z;
	
	protected override void DoTriggerOn ()
	{
		Vector3 cavePosition = transform.position;
		transform.parent = Managers.Objects.Gui.transform;
		// A cave position of (60, 4, 2) maps to (10, 7, 0).
		Vector3 guiPosition = new Vector3(cavePosition.x - 50f, 2f + (cavePosition.y + cavePosition.z / 2f), 0f);
		transform.position = guiPosition;
	}
	protected override void DoTriggerOff ()
	{
	}
}
