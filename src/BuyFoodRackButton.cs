/*
 * Food rack purchase button: FoodManager reports the rack count whenever racks are found,
 * registered or unregistered, and that count becomes the price tier. Buying spawns a rack and
 * hands it to buying mode.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BuyFoodRackButton : BuyButton
{
	protected override void OnStart()
	{		
		Managers.Food.FoodRacksChanged += delegate(int foodRacksCount) {
			tabButton.PriceIndex = foodRacksCount;
			tabButton.Refresh();
		};
		
		tabButton.Locked = !Managers.Player.FoodRackEnabled;
	}
	
	protected override IEnumerator TurnBuildingOn()
	{
		Managers.Objects.EditManager.ExitEditMode();
		
		GameObject newRack = (GameObject)Instantiate(Managers.Prefabs.foodRackPrefab);
		newRack.transform.localPosition = new Vector3(999, 999, 0);
		BuyableItem buyable = newRack.GetComponent<BuyableItem>();
		buyable.Price = tabButton.Price;
		
		yield return 0;
		
		Managers.Objects.BuyingManager.EnterBuyingMode(buyable);
	}
}
