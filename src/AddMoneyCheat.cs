/*
 * While activated, each press of F2 adds moneyToAdd (100 by default) to the player's money.
 */
using UnityEngine;

public class AddMoneyCheat : AbstractCheat {
	
	public int moneyToAdd = 100;
	
	public AddMoneyCheat() {
	}
	
	private void Update() {
		if (Activated) {
			if (Input.GetKeyDown("f2")) {
				Managers.Player.Money += moneyToAdd;
			}
		}
	}
}
