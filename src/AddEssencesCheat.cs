/*
 * While activated, each press of F4 adds essencesToAdd (10 by default) to the player's essences.
 */
using UnityEngine;

public class AddEssencesCheat : AbstractCheat {
	
	public int essencesToAdd = 10;
	
	public AddEssencesCheat() {
	}
	
	private void Update() {
		if (Activated) {
			if (Input.GetKeyDown("f4")) {
				Managers.Player.Essences += essencesToAdd;
			}
		}
	}
}
