/*
 * Sets up the shop button that buys a troll nest. It is locked unless trolls are enabled, and its
 * price index is the current troll count, refreshed on each population change. Buying creates a
 * nest, prices it from the tab and enters buying mode.
 */
using System.Collections;
using UnityEngine;

public class BuyTrollButton : BuyPopulationButton
{
    public GameObject nestPrefab;
    protected override void OnStart()
    {
        tabButton.Locked = !Managers.Player.TrollEnabled;
        Managers.Player.PopulationChanged += PopulationChanged;
        // Called once so the starting price matches the current troll count.
        PopulationChanged();
    }
    private void PopulationChanged()
    {
        // With 3 trolls, for example, the tab uses price index 3.
        tabButton.PriceIndex = Managers.Objects.CreatureManager.NumberOfTrolls();
        tabButton.Refresh();
    }
    protected override IEnumerator TurnBuildingOn()
    {
        Managers.Objects.EditManager.ExitEditMode();
        GameObject newNest = Instantiate(nestPrefab) as GameObject;
        // Parks the new nest at (999, 999) until buying mode moves it.
        newNest.transform.localPosition = new Vector3(999f, 999f, 0f);
        BuyableItem buyable = newNest.GetComponent<BuyableItem>();
        buyable.Price = tabButton.Price;
        // Waits one frame before buying mode takes the nest.
        yield return 0;
        Managers.Objects.BuyingManager.EnterBuyingMode(buyable);
    }
}
