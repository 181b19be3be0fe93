/*
 * Sets up the shop button that buys a gremlin nest. The button is locked unless gremlins are
 * enabled, and its price index is the current number of gremlins, which is refreshed whenever the
 * population changes. Buying creates a nest, gives it the tab's price and passes it to the buying
 * manager for placement.
 */
using System.Collections;
using UnityEngine;

public class BuyGremlinButton : BuyPopulationButton
{
    public GameObject nestPrefab;
    protected override void OnStart()
    {
        tabButton.Locked = !Managers.Player.GremlinEnabled;
        Managers.Player.PopulationChanged += PopulationChanged;
        // Runs the handler once right away so the price shows before any population change is
        // raised.
        PopulationChanged();
    }
    private void PopulationChanged()
    {
        // The number of existing gremlins selects the price step, so with 2 gremlins the tab uses
        // index 2.
        tabButton.PriceIndex = Managers.Objects.CreatureManager.NumberOfGremlins();
        tabButton.Refresh();
    }
    protected override IEnumerator TurnBuildingOn()
    {
        Managers.Objects.EditManager.ExitEditMode();
        GameObject newNest = Instantiate(nestPrefab) as GameObject;
        // Puts the new nest far off at (999, 999) until buying mode positions it.
        newNest.transform.localPosition = new Vector3(999f, 999f, 0f);
        BuyableItem buyable = newNest.GetComponent<BuyableItem>();
        buyable.Price = tabButton.Price;
        // Waits one frame after creating the nest before it is handed to buying mode.
        yield return 0;
        Managers.Objects.BuyingManager.EnterBuyingMode(buyable);
    }
}
