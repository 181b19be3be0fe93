/*
 * While activated, each press of F6 calls the mana manager's AddMana once.
 */
using UnityEngine;

public class AddManaCheat : AbstractCheat {
	
	public AddManaCheat() {
	}

	private void Update() {
		if (Activated) {
			if (Input.GetKeyDown("f6")) {
				Managers.Mana.AddMana();
			}
		}
	}	
}
