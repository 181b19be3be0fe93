/*
 * Nest purchase button for one dragon order set in the inspector; its price tier is the number of
 * nests of that order and is recomputed on every population change.
 */
using UnityEngine;
using System.Collections;

public class BuyDragonButton : BuyPopulationButton
{
	public GameObject nestPrefab;
	public CHAPTER_DRAGON_ORDER dragonOrder;
	
	protected override void OnStart()
	{
		tabButton.Locked = !Managers.Player.IsDragonEnabled(dragonOrder);
		Managers.Player.PopulationChanged += PopulationChanged;
		// Called once here so the price is right before any population change fires.
		PopulationChanged();
	}
	
	void PopulationChanged()
	{
		tabButton.PriceIndex = Managers.Objects.DragonManager.GetNumberOfNests(dragonOrder);
		tabButton.Refresh();
	}
	
	protected override IEnumerator TurnBuildingOn()
	{
		Managers.Objects.EditManager.ExitEditMode();
		
		GameObject newNest = (GameObject)Instantiate(nestPrefab);
		newNest.transform.localPosition = new Vector3(999, 999, 0);
		BuyableItem buyable = newNest.GetComponent<BuyableItem>();
		buyable.Price = tabButton.Price;
		
		yield return 0;
		
		Managers.Objects.BuyingManager.EnterBuyingMode(buyable);
	}
}
