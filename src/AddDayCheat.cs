/*
 * While activated, each press of the 1 key advances the GUI day counter by one.
 */
using UnityEngine;

public class AddDayCheat : AbstractCheat {
	
	public AddDayCheat() {
	}
	
	private void Update() {
		if (Activated) {
			if (Input.GetKeyDown("1")) {
				Managers.Gui.dayCounter.Day++;
			}
		}
	}
}
