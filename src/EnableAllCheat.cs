/*
 * While activated, pressing F1 sets player flags to true in up to three groups chosen in the
 * inspector: the tab flags, the shop and the three spells. Nothing is ever set to false, so an
 * unchecked group is simply left as it was. OpenCavesCheat listens on the same key.
 */
using UnityEngine;

public class EnableAllCheat : AbstractCheat {
	
	public bool unlockTabs = true;
	
	public bool unlockShop = true;
	
	public bool unlockSpells = true;
	
	public EnableAllCheat() {
	}
	
	private void Update() {
		if (Activated) {
			if (Input.GetKeyDown("f1")) {
				if (unlockTabs) {
					Managers.Player.Dragon1Enabled = true;
					Managers.Player.Dragon2Enabled = true;
					Managers.Player.Dragon3Enabled = true;
					Managers.Player.FoodRackEnabled = true;
					Managers.Player.ManaTreeEnabled = true;
					Managers.Player.ChestEnabled = true;
					Managers.Player.ChefEnabled = true;
					Managers.Player.TrollEnabled = true;
					Managers.Player.GremlinEnabled = true;
					Managers.Player.GnomeEnabled = true;
					Managers.Player.FrogEnabled = true;
					Managers.Player.WhispEnabled = true;
				}
				
				if (unlockShop) {
					Managers.Player.ShopEnabled = true;
				}
				
				if (unlockSpells) {
					Managers.Player.SpellMamaCursorEnabled = true;
					Managers.Player.SpellFreezeTimeEnabled = true;
					Managers.Player.SpellPartyTimeEnabled = true;
				}
			}
		}
	}
}
