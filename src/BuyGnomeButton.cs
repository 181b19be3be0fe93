/*
 * Gnome nest purchase button priced by the number of gnomes, with an extra rule that blocks buying
 * once the cave population is maxed.
 */
using UnityEngine;
using System.Collections;

public class BuyGnomeButton : BuyPopulationButton
{
	public GameObject nestPrefab;
	
	protected override void OnStart()
	{
		tabButton.Locked = !Managers.Player.GnomeEnabled;
		Managers.Player.PopulationChanged += PopulationChanged;
		PopulationChanged();
	}
	
	void PopulationChanged()
	{
		tabButton.PriceIndex = Managers.Objects.CreatureManager.NumberOfGnomes();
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
	
	protected override bool CanBuyWithMoney ()
	{
		// The first gnome stays buyable even at full population; otherwise a maxed cave makes the
		// base class show the reason and count toward the imp help.
		return !Managers.Player.CavePopulationMaxed || Managers.Objects.CreatureManager.NumberOfGnomes() == 0;
	}
}
