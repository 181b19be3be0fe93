/*
 * Chest purchase button whose price tier follows the chest count reported by ChestManager; buying
 * spawns a chest and hands it to buying mode.
 */
using UnityEngine;
using System.Collections;

public class BuyChestButton : BuyButton
{
	
	protected override void OnStart()
	{
		Managers.Objects.ChestManager.ChestNumberChanged += RefreshPrice;
		tabButton.Locked = !Managers.Player.ChestEnabled;
	}
	
	void RefreshPrice(int chestCount)
	{
		// The chest count is the price tier, e.g. with two chests PriceIndex becomes 2.
		tabButton.PriceIndex = chestCount;
		tabButton.Refresh();
	}
	
	protected override IEnumerator TurnBuildingOn()
	{
		Managers.Objects.EditManager.ExitEditMode();
		
		GameObject newChest = (GameObject)Instantiate(Managers.Prefabs.chestPrefab);
		newChest.transform.localPosition = new Vector3(999, 999, 0);
		BuyableItem buyable = newChest.GetComponent<BuyableItem>();
		buyable.Price = tabButton.Price;
		
		yield return 0;
		
		Managers.Objects.BuyingManager.EnterBuyingMode(buyable);
	}
}
