/*
 * Settles a shop purchase when placement ends: while IsBuying is set, EditingExited charges Price,
 * plays sound and effects and tells sibling components ItemBought, and EditingCancelled tells them
 * ItemBuyingCancelled and destroys the object. When IsBuying is false both handlers do nothing.
 */
using System.Collections;


/**
 * @brief veci v shopu
 */
[UnityEngine.RequireComponent(typeof(PositionEditableScript))]
[UnityEngine.RequireComponent(typeof(EditSwapScript))]
public class BuyableItem : UnityEngine.MonoBehaviour
{
    private int price = 0;
    public UnityEngine.Color moneyColor = new UnityEngine.Color(255.0f / 255.0f, 184.0f / 255.0f, 0.0f / 255.0f);
    public bool isBuying = false;

    public int Price
    {
        get { return this.price; }
        set { this.price = value; }
    }

    public bool IsBuying
    {
        get { return this.isBuying; }
        set { this.isBuying = value; }
    }

    /**
     * @brief Posila se Editable, ze se polozena konkretni vec
     */
    private void EditingEntered()
    {
    }

    /**
     * @brief Posila se Editable, ze se polozena konkretni vec
     */
    private void EditingExited()
    {
        // Nothing happens unless IsBuying is set; Price defaults to 0, so an item whose price was
        // never assigned is bought for nothing.
        if (this.IsBuying)
        {
            Managers.Objects.BuyingManager.ExitBuyingModeItemBought();

            //zaplatit
            Managers.Player.Money -= this.Price;

            // Cash register sound
            Managers.Audio.Cash.Play();
            // DontRequireReceiver lets an item with no ItemBought handler on its object go through
            // without an error.
            this.SendMessage("ItemBought", null, UnityEngine.SendMessageOptions.DontRequireReceiver);

            UnityEngine.Vector3 position = this.transform.localPosition;

            #region vypis ceny
            // Places the floating price text relative to the GUI object, using the item's local x
            // and a third of its z plus 2 as height; an item at local (6, 0, 9) shows it offset by
            // (6, 5, 0).
            UnityEngine.Vector3 p = Managers.Objects.Gui.transform.position + new UnityEngine.Vector3(position.x, position.z / 3 + 2, 0);
            //vypsat flite cislo
            UnityEngine.Transform ip = PoolManager.Pools["Misc"].Spawn(Managers.Prefabs.goldInfoIcon, p, UnityEngine.Quaternion.identity);
            ip.GetComponent<GraphicalInfoText>().SetText("-" + this.Price);
            #endregion

            if (GameUtils.PARTICLES_ON)
            {
                UnityEngine.Vector3 position2 = this.transform.position + new UnityEngine.Vector3(0.0f, 1.0f, -1.0f);
                PoolManager.Pools["Misc"].Spawn(Managers.Prefabs.smokePlumePrefab, position2, UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(30.0f, 0.0f, UnityEngine.Random.Range(0, 359))));
            }
        }
    }

    /**
     * @brief Posila se Editable, ze se polozeni prseruslo
     */
    private void EditingCancelled()
    {
        if (this.IsBuying)
        {
            this.SendMessage("ItemBuyingCancelled", null, UnityEngine.SendMessageOptions.DontRequireReceiver);
            this.gameObject.GetComponent<PositionEditableScript>().OnDestroyMe();
            this.gameObject.GetComponent<EditSwapScript>().OnDestroyMe();
            // The object is destroyed one frame later by DestroyMe, after both editing components
            // have been told through OnDestroyMe.
            this.StartCoroutine(DestroyMe());
        }
    }

    private System.Collections.IEnumerator DestroyMe()
    {
        yield return 0;
        UnityEngine.Object.Destroy(this.gameObject);
    }
}
