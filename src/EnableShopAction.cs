/*
 * Enables the player's shop on the on signal; off is ignored.
 */
using UnityEngine;

public class EnableShopAction : AbstractAction {
	
	protected override void DoTriggerOn ()
	{
		Managers.Player.ShopEnabled = true;
	}
	protected override void DoTriggerOff ()
	{
	}
}
