/*
 * Drives one gem slot in the jewelery shop. Start passes the slot's price and gem type to every
 * child sell script, writes the price label and hides the slot. UpdateStatus shows the slot the
 * first time that gem type is found in the chests, then turns its hover trigger on or off
 * depending on whether any of that type remain, and updates the count label. UpdateJeweleryGems
 * runs this for every slot.
 */
using UnityEngine;

public class JeweleryGemScript : MonoBehaviour
{
    public GEM_TYPE gemType;
    public int price;
    private SpriteText countText;
    /// <summary>
    /// Set once the slot has been shown; it is never cleared, so a slot stays visible after its
    /// gems run out.
    /// </summary>
    private bool gemTypePossesed;

    private void Start()
    {
        var sellGemScripts = GetComponentsInChildren<SellGemScript>();
        foreach (var item in sellGemScripts)
        {
            item.Price = price;
            item.GemType = gemType;
        }
        // The price label is written once and does not follow later changes to price.
        transform.FindChild("@priceLabel/@price").gameObject.GetComponent<SpriteText>().Text = string.Empty + price;
        countText = transform.FindChild("@count").gameObject.GetComponent<SpriteText>();
        gemTypePossesed = false;
        // Slots start hidden until UpdateStatus finds gems of their type.
        Hide();
    }
    public void UpdateStatus()
    {
        if (Managers.Objects.ChestManager.ExistsGem(gemType))
        {
            if (gemTypePossesed == false)
            {
                Show();
                GetComponent<OnHoverTrigger>().deactivated = false;
                // On first appearance the hover trigger is sent off so the slot starts in its off
                // state.
                GetComponent<OnHoverTrigger>().SendTriggerOffManually();
                gemTypePossesed = true;
            }
            GetComponent<OnHoverTrigger>().deactivated = false;
        }
        else
        {
            // With no gems of this type, hover is switched off and then deactivated, but the slot
            // is not hidden.
            GetComponent<OnHoverTrigger>().SendTriggerOffManually();
            GetComponent<OnHoverTrigger>().deactivated = true;
        }
        // The count updates on every call, including when it is 0.
        countText.Text = string.Empty + Managers.Objects.ChestManager.GetNumberOfAllGemsOfType(gemType);
    }

    public static void UpdateJeweleryGems()
    {
        var statuses = Managers.Objects.JeweleryGems.GetComponentsInChildren<JeweleryGemScript>();
        foreach (var status in statuses)
        {
            status.UpdateStatus();
        }
    }

    private void Show()
    {
        SetAllMeshRenderers(true);
    }
    private void Hide()
    {
        SetAllMeshRenderers(false);
    }
    private void SetAllMeshRenderers(bool activate)
    {
        // Includes every mesh renderer under the slot, such as its labels and icon.
        var meshRenderers = GetComponentsInChildren<MeshRenderer>();
        foreach (var meshRenderer in meshRenderers)
        {
            meshRenderer.enabled = activate;
        }
    }
}
