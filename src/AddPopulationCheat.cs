/*
 * While activated, each press of the 4 key raises the player's cave population cap by one.
 */
using UnityEngine;

public class AddPopulationCheat : AbstractCheat {
	
	public AddPopulationCheat() {
	}
	
	private void Update() {
		if (Activated) {
			if (Input.GetKeyDown("4")) {
				Managers.Player.CavePopulationCap++;
			}
		}
	}
}
