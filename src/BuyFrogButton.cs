/*
 * Frog nest purchase button; the price tier is the current number of frogs, recomputed on each
 * population change and once at start.
 */
using UnityEngine;
using System.Collections;

public class BuyFrogButton : BuyPopulationButton
{
	public GameObject nestPrefab;
	
	protected override void OnStart()
	{		
		tabButton.Locked = !Managers.Player.FrogEnabled;
		Managers.Player.PopulationChanged += PopulationChanged;
		PopulationChanged();
	}
	
	void PopulationChanged()
	{
		tabButton.PriceIndex = Managers.Objects.CreatureManager.NumberOfFrogs();
		tabButton.Refresh();
	}

	protected override IEnumerator TurnBuildingOn()
	{
		Managers.Objects.EditManager.ExitEditMode();
		
		GameObject newNest = (GameObject)Instantiate(nestPrefab);
		newNest.transform.localPosition = new Vector3(999, 999, 0);
		BuyableItem buyable = newNest.GetComponent<BuyableItem>();
		buyable.Price = tabButton.Price;
		
		// One frame passes before buying mode so the new nest's Start has run.
		yield return 0;
		
		Managers.Objects.BuyingManager.EnterBuyingMode(buyable);
	}
}
