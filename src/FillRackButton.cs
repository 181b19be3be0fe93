/*
 * Handles a button that refills one food rack. A click charges the rack's fill price, adds the
 * food it pays for and shows spend and gain icons, then despawns the button once the rack is full.
 * With nothing charged, it shows either an already-full text or a not-enough-money text with a
 * marker on the money panel. Freeze and Unfreeze enable or disable the button and can run before
 * Start.
 */
using System.Collections;
using UnityEngine;

public class FillRackButton : MonoBehaviour
{
    public FoodRack rackToFill;
    private UIButton button;

    private void Start()
    {
        FindButton();
    }
    private void FindButton()
    {
        button = GetComponent<UIButton>();
        // Gives the button the shared click and hover sounds.
        button.soundOnClick = Managers.Audio.ButtonClick;
        button.soundOnOver = Managers.Audio.ButtonHover;
    }

    public void OnClick()
    {
        // The rack decides the price; a price of 0 means nothing is bought.
        int price = rackToFill.GetPriceToFill();
        // Checked before the charge: whether the player could afford at least one food.
        bool hasMoney = Managers.Player.Money >= Managers.Food.FoodPrice;
        Managers.Player.Money -= price;
        // Integer division: price 30 at food price 10 buys 3 foods.
        int foods = price / Managers.Food.FoodPrice;
        rackToFill.AddFoods(foods);
        if (price > 0)
        {
            Managers.Audio.Cash.Play();
            ShowBuyInfo(price, foods);

            // The button despawns only after a purchase that fills the rack.
            if (rackToFill.IsFull())
            {
                Despawn();
            }
        }
        else if (hasMoney)
        {
            LanguageDataPool.Item item = Languages.Instance.GetLocalizedItem("alreadyFull");
            MakeInfoText(item, item.value);
        }
        else
        {
            Managers.Audio.Deny.Play();
            LanguageDataPool.Item item = Languages.Instance.GetLocalizedItem("notEnoughMoney");
            MakeInfoText(item, item.value);
            // Marks a spot on the money panel, offset from its position by (2.25, 0.25, -1).
            Vector3 moneyPanelPos = Managers.Gui.moneyTopPanel.position + new Vector3(2.25f, 0.25f, -1f);
            PoolManager.Pools["Particles"].Spawn(Managers.Prefabs.GUIMarker, moneyPanelPos, Quaternion.identity);
        }
    }
    private void MakeInfoText(LanguageDataPool.Item item, string text)
    {
        Transform infoText = PoolManager.Pools["Texts"].Spawn(Managers.Prefabs.infoTextBig);
        infoText.position = transform.position + new Vector3(0, 1, 0);
        SpriteText spriteText = infoText.GetComponentInChildren<SpriteText>();
        // Applies the localized item's display properties to the label before its text is set.
        Languages.Instance.ApplyProperties(spriteText, item);
        spriteText.Text = text;
    }
    private void ShowBuyInfo(int price, int foods)
    {
        StartCoroutine(ShowBuyInfoCoroutine(price, foods));
    }
    private IEnumerator ShowBuyInfoCoroutine(int price, int foods)
    {
        Transform icon = PoolManager.Pools["Misc"].Spawn(Managers.Prefabs.goldInfoIcon, transform.position + new Vector3(0, 1, 0), Quaternion.identity);
        icon.GetComponent<GraphicalInfoText>().SetText("-" + price);

        // The food icon appears 0.4 s after the gold icon so the two do not overlap.
        yield return new WaitForSeconds(0.4f);

        Transform icon2 = PoolManager.Pools["Misc"].Spawn(Managers.Prefabs.foodInfoIcon, transform.position + new Vector3(0, 1, 0), Quaternion.identity);
        icon2.GetComponent<GraphicalInfoText>().SetText("+" + foods);
    }

    public void Despawn()
    {
        StartCoroutine(DespawnCoroutine());
    }
    private IEnumerator DespawnCoroutine()
    {
        animation.Play("bubbleDown");
        yield return new WaitForSeconds(animation["bubbleDown"].length);
        // Moves the button back under the pool's group before despawning it.
        transform.parent = PoolManager.Pools["Misc"].group;
        PoolManager.Pools["Misc"].Despawn(transform);
    }

    public void Freeze()
    {
        // Looks up the button if Freeze runs before Start has cached it.
        if (button == null)
        {
            FindButton();
        }
        button.controlIsEnabled = false;
    }
    public void Unfreeze()
    {
        if (button == null)
        {
            FindButton();
        }
        button.controlIsEnabled = true;
    }
}
