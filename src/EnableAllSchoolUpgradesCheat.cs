/*
 * While activated, pressing the 3 key sets twenty-five upgrade flags on the player to true at
 * once. Nothing is cleared, so pressing it again changes nothing further.
 */
using UnityEngine;

public class EnableAllSchoolUpgradesCheat : AbstractCheat {
	
	public EnableAllSchoolUpgradesCheat() {
	}
	
	private void Update() {
		if (Activated) {
			if (Input.GetKeyDown("3")) {
				Managers.Player.Chef2Upgrade = true; 
				Managers.Player.Chef3Upgrade = true;
				Managers.Player.Chest2Upgrade = true;
				Managers.Player.Chest3Upgrade = true;
				Managers.Player.Food2Upgrade = true;
				Managers.Player.Food3Upgrade = true;
				Managers.Player.Gnome2Upgrade = true;
				Managers.Player.Gnome3Upgrade = true;
				Managers.Player.Gremlin2Upgrade = true;
				Managers.Player.Gremlin3Upgrade = true;
				Managers.Player.Troll2Upgrade = true;
				Managers.Player.Troll3Upgrade = true;
				Managers.Player.Frog2Upgrade = true;
				Managers.Player.Frog3Upgrade = true;
				Managers.Player.Whisp2Upgrade = true;
				Managers.Player.Whisp3Upgrade = true;
				Managers.Player.FoodRack2Upgrade = true;
				Managers.Player.FoodRack3Upgrade = true;
				// MamaCursor gets only its level-2 flag here, while each other named tab gets both
				// its 2 and its 3 flag.
				Managers.Player.MamaCursor2Upgrade = true;
				Managers.Player.FreezeTime2Upgrade = true;
				Managers.Player.FreezeTime3Upgrade = true;
				Managers.Player.PartyTime2Upgrade = true;
				Managers.Player.PartyTime3Upgrade = true;
				Managers.Player.CavePopulationAUpgrade = true;
				Managers.Player.CavePopulationBUpgrade = true;
			}
		}
	}
}
