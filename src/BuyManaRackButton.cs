/*
 * Sets up the shop button that buys a mana tree. Its price index follows the tree count reported
 * by the mana manager's change event. Buying creates a tree off-screen, gives it the tab's price
 * and starts buying mode with it.
 */
using System.Collections;
using UnityEngine;

public class BuyManaRackButton : BuyButton
{
    protected override void OnStart()
    {
        // Starts at index 0 until the first tree-count change arrives.
        RefreshPrice(0);
        Managers.Mana.ManaTreesChanged += RefreshPrice;
        tabButton.Locked = !Managers.Player.ManaTreeEnabled;
    }
    private void RefreshPrice(int count)
    {
        tabButton.PriceIndex = count;
        tabButton.Refresh();
    }
    protected override IEnumerator TurnBuildingOn()
    {
        Managers.Objects.EditManager.ExitEditMode();
        GameObject newTree = Instantiate(Managers.Prefabs.manaTreePrefab) as GameObject;
        // Keeps the new tree off-screen at (999, 999) until buying mode places it.
        newTree.transform.localPosition = new Vector3(999f, 999f, 0f);
        BuyableItem buyable = newTree.GetComponent<BuyableItem>();
        buyable.Price = tabButton.Price;
        // Waits one frame before entering buying mode.
        yield return 0;
        Managers.Objects.BuyingManager.EnterBuyingMode(buyable);
    }
}
