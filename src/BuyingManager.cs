/*
 * Tracks the one item being placed after a purchase. EnterBuyingMode flags the item, puts the edit
 * manager into edit mode and sets the item's position editor to editing. Buying ends through
 * ExitBuyingModeItemBought or CancelBuyingMode; both clear the flags and leave edit mode. A cancel
 * also happens when edit mode exits by another route, or when the Cancel button is pressed while
 * CanCancelBuyingMode is true.
 */
using UnityEngine;

public class BuyingManager : MonoBehaviour
{
    /// <summary>
    /// Found with FindObjectOfType on the first GetInstance call, then cached.
    /// </summary>
    private static BuyingManager instance = null;

    private bool isBuying = false;
    private BuyableItem buyingItem;
    private bool canCancelBuyingMode = true;

    public static BuyingManager GetInstance()
    {
        if (instance == null)
        {
            instance = FindObjectOfType(typeof(BuyingManager)) as BuyingManager;
            if (instance == null)
            {
                Debug.LogError("No BuyingManager found!");
            }
        }
        return instance;
    }

    public bool IsBuying
    {
        get { return isBuying; }
    }
    public BuyableItem BuyingItem
    {
        get { return buyingItem; }
    }

    void Start()
    {
        // Because of this subscription, leaving edit mode by any route ends the purchase through
        // CancelBuyingMode.
        Managers.Objects.EditManager.EditModeExited += new EditManager.EditManagerHandler(CancelBuyingMode);
    }

    public void EnterBuyingMode(BuyableItem item)
    {
        // A second item is ignored while one is already being bought.
        if (IsBuying)
        {
            return;
        }
        buyingItem = item;
        buyingItem.IsBuying = true;
        isBuying = true;
        Managers.Objects.EditManager.EnterEditMode();
        buyingItem.gameObject.GetComponent<PositionEditableScript>().SetToEditingMode();

    }

    public void ExitBuyingModeItemBought()
    {
        if (!IsBuying)
        {
            return;
        }
        isBuying = false;
        Managers.Objects.EditManager.ExitEditMode();
        buyingItem.IsBuying = false;
        buyingItem = null;
    }

    public void CancelBuyingMode()
    {
        if (!IsBuying)
        {
            return;
        }
        // isBuying is cleared before ExitEditMode. If that call raises EditModeExited, the handler
        // re-enters CancelBuyingMode and returns at the guard instead of running twice.
        isBuying = false;
        Managers.Objects.EditManager.ExitEditMode();
        buyingItem.IsBuying = false;
        buyingItem = null;
    }

    public bool CanCancelBuyingMode { get { return canCancelBuyingMode; } set { canCancelBuyingMode = value; } }

    void Update()
    {
        if (Input.GetButtonDown("Cancel") && CanCancelBuyingMode)
        {
            CancelBuyingMode();
        }
    }

}
