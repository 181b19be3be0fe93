/*
 * Makes a placed object sellable by clicking it while selling mode is on. Each click goes through
 * the OnMouseDown checks, which may open a confirmation board for this item. Sell then runs a
 * coroutine. It credits the price, spawns a floating gold icon, notifies sibling components, waits
 * one frame and destroys the object. Last it leaves edit mode and may spawn smoke.
 */
using UnityEngine;
using System.Collections;

public class SellableItem : MonoBehaviour {
    public int price;

    public Color moneyColor = new Color(1.0f, 0.72156864f, 0.0f);

    public bool sellable = true;


    public int Price {
        get {
            return price;
        }
        set {
            price = value;
        }
    }

    public bool Sellable {
        get {
            return sellable;
        }

        set {
            sellable = value;
        }
    }

    /// <summary>
    /// Clicks do nothing outside selling mode.
    /// </summary>
    void OnMouseDown() {
        if (Managers.Objects.SellingManager.Selling) {
            // player wants to sell this item

            PositionEditableScript posEdtScript = GetComponent<PositionEditableScript>();
            // Forwards the click to the position editor on the same object, if there is one.
            if (posEdtScript != null) posEdtScript.OnMouseDown();

            if (Sellable) {
                // Prevents a second confirmation board while one is already showing.
                if (!Managers.Objects.SellingManager.ReallySellShown) {
                    ShowReallySellBoard();
                }
            }
            else {
                // item is not sellable, show some info text
                Transform textSpawned = PoolManager.Pools["Texts"].Spawn(Managers.Prefabs.infoTextSmall);
                // Places the message one unit toward the camera on z, with no rotation.
                textSpawned.position = transform.position + new Vector3(0.0f, 0.0f, -1.0f);
                textSpawned.localEulerAngles = Vector3.zero;
                textSpawned.GetComponentInChildren<SpriteText>().renderer.material.color = Color.white;
                Languages.Instance.SimpleLocalization(textSpawned.GetComponentInChildren<SpriteText>(), "cantSell");
            }
        }
    }

    public void OnMouseEnter() {
        if (Managers.Objects.SellingManager.Selling) {
            CursorManager.Instance.ShowSellCursor();
        }
    }

    public void OnMouseExit() {
        CursorManager.Instance.ShowDefaultCursor();
    }

    private void ShowReallySellBoard() {
        Transform t = PoolManager.Pools["Misc"].Spawn(Managers.Prefabs.reallySellBoard);

        t.GetComponent<ReallySellBoard>().SellableItem = this;
    }

    public void Sell() {
        StartCoroutine(SellCoroutine());
    }

    private IEnumerator SellCoroutine() {
        Managers.Player.Money += Price;
        Managers.Audio.Cash.Play();

        // add cash icon that flies to the money board
        Vector3 local = transform.localPosition;
        // The icon sits relative to the GUI object. Local x is kept, and local z is divided by 3
        // and raised by 2 to become y. Example: local (3, 0, 6) gives an offset of (3, 4, 0).
        Vector3 iconPosition = Managers.Objects.Gui.transform.position + new Vector3(local.x, local.z / 3.0f + 2.0f, 0.0f);
        Transform icon = PoolManager.Pools["Misc"].Spawn(Managers.Prefabs.goldInfoIcon, iconPosition, Quaternion.identity);
        icon.GetComponent<GraphicalInfoText>().SetText("+" + Price);

        // Lets any component on this object react to the sale, and does not fail if none handles
        // ItemSold.
        SendMessage("ItemSold", SendMessageOptions.DontRequireReceiver);

        // tell related components we want to destroy the item
        gameObject.GetComponent<PositionEditableScript>().OnDestroyMe();
        // Both components must exist on the object, since GetComponent's result is used without a
        // null check.
        gameObject.GetComponent<EditSwapScript>().OnDestroyMe();

        // Waits one frame so the notified components can react before the object is destroyed.
        yield return 0;

        // destroy the item
        Destroy(gameObject);

        // stop sell and edit mode
        Managers.Objects.EditManager.Editing = false;
        // Unity delays Destroy until the end of the frame, so the code below still runs and
        // transform.position is still valid.
        CursorManager.Instance.ShowDefaultCursor();

        if (GameUtils.PARTICLES_ON) {
            // The smoke sits 1 up and 1 toward the camera. Its z angle is an integer from 0 to
            // 358, since Random.Range's int maximum is exclusive.
            PoolManager.Pools["Misc"].Spawn(Managers.Prefabs.smokePlumePrefab,
                    transform.position + new Vector3(0, 1, -1),
                    Quaternion.Euler(new Vector3(30, 0, Random.Range(0, 359))));
        }

        yield break;
    }
}
