/*
 * Chef purchase button: locked until the chef is enabled, sold out once a chef exists, and it
 * places the new chef under the cave before buying mode.
 */
using UnityEngine;
using System.Collections;

public class BuyChefButton : BuyButton
{
	protected override void OnStart()
	{
		tabButton.Locked = !Managers.Player.ChefEnabled;
		tabButton.SoldOut = Managers.Objects.Chef != null;
	}
	
	protected override IEnumerator TurnBuildingOn()
	{
		Managers.Objects.EditManager.ExitEditMode();
		
		GameObject chef = (GameObject)Instantiate(Managers.Prefabs.chefPrefab);
		chef.transform.parent = Managers.Objects.Cave.transform;
		chef.transform.localPosition = new Vector3(999, 999, 0);
		BuyableItem buyable = chef.GetComponent<BuyableItem>();
		buyable.Price = tabButton.Price;
		
		// Waiting one frame lets the new chef's Start run before buying mode takes it.
		yield return 0;
		
		Managers.Objects.BuyingManager.EnterBuyingMode(buyable);
	}
}
