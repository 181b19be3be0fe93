/*
 * Runs the game's on-screen controls across the day and night cycle and edit mode. Start hooks the
 * edit-mode and shop-enabled events and caches two ManualTrigger components that NightStarted and
 * DayStarted then drive, so neither of those may run before Start. At night the edit plane
 * collider is enlarged, the edit borders are shown, and fill-rack buttons and chest progress
 * markers are spawned from the "Misc" pool under fillRacks and chestProgresses. By day all of that
 * is reversed, and the spawned markers are found again only by searching those two parents.
 * DisableNightGUI and EnableNightGUI pair up to freeze and unfreeze the controls, while the
 * RefreshTab methods copy unlock flags from Managers.Player onto the buy buttons.
 */
using System.Collections;
using UnityEngine;

public class GUIManager : MonoBehaviour
{
    /// <summary>
    /// This is a plain GameObject rather than a UIButton because ShowShopButton activates it with
    /// its children and reads its SchoolButton or ShopButton component; the freeze methods reach
    /// its UIButton through GetComponent.
    /// </summary>
    public GameObject shopButton;
    public UIButton editButton, editXButton, sellButton;

    public UIButton jeweleryButton;

    //tab buttons
    public UIPanelTab tab1Button, tab2Button, tab3Button;
    public TabButton
        buyDragon1Button,
        buyDragon2Button,
        buyDragon3Button,
        buyFoodRackButton,
        buyManaTreeButton,
        buyChestButton,
        buyChefButton,
        buyTrollButton,
        buyGremlinButton,
        buyGnomeButton,
        buyFrogButton,
        buyWhispButton;


    public UIButton clockButton, questDoneButton;
    public GameObject jeweleryBlocker;
    public bool showYellowRequirements = true;
    public EditHidingPanelScript editHidingPanel;
    public MagicJewelScript magicJewel;
    public Transform moneyTopPanel;
    /// <summary>
    /// Looked up from moneyTopPanel in Start; until then it is null, so a call to NightStarted or
    /// DayStarted made earlier would throw.
    /// </summary>
    private ManualTrigger moneyTopPanelTrigger;
    public Transform spellBar;
    private ManualTrigger spellBarTrigger;
    public TransitionScriptParent nightPanels;
    public Clock clock;
    public UIButton startDayButton;
    public EscapeMenuScript escapeMenu;
    public Shop shop;
    public DayCounterScript dayCounter;
    public bool schoolInsteadOfShop = true;
    public Transform chestProgresses;
    public Transform fillRacks;
    public SpellButton spell1Button;
    public SpellButton spell2Button;
    public SpellButton spell3Button;


    public PlayMakerFSM impInfoFSM;


    public UIPanelManager panelManager;
    public UIPanelBase panelDragons;
    public UIPanelBase panelStuff;
    public UIPanelBase panelCreatures;


    /// <summary>
    /// These hold the real collider sizes of the three tabs, saved by FreezeGUI just before it
    /// shrinks them and written back by UnfreezeGUI.
    /// </summary>
    private Vector3 tab1ButtonColliderSize;
    private Vector3 tab2ButtonColliderSize;
    private Vector3 tab3ButtonColliderSize;
    /// <summary>
    /// True between DisableNightGUI and EnableNightGUI. The guards on this flag keep FreezeGUI from
    /// running twice in a row: a second run would save the already shrunk 0.01 sizes, and
    /// unfreezing would then leave the tabs with those tiny colliders.
    /// </summary>
    private bool disabled;


    private void Start()
    {
        // Entering edit mode removes the fill-rack buttons and chest progress markers, and leaving
        // it builds them again from the current racks and chests.
        Managers.Objects.EditManager.EditModeEntered += DestroyFillRackButtons;
        Managers.Objects.EditManager.EditModeEntered += DestroyChestProgresses;
        Managers.Objects.EditManager.EditModeExited += CreateFillRackButtons;
        Managers.Objects.EditManager.EditModeExited += CreateChestProgresses;

        Managers.Player.ShopEnabledEvent += ShowShopButton;

        spellBarTrigger = spellBar.GetComponent<ManualTrigger>();
        moneyTopPanelTrigger = moneyTopPanel.GetComponent<ManualTrigger>();
    }

    /// <summary>
    /// Shows the shop button when ShopEnabled is already set, without waiting for ShopEnabledEvent;
    /// when the flag is false nothing changes, and a button that is already shown stays visible.
    /// </summary>
    public void Restore()
    {
        if (Managers.Player.ShopEnabled)
        {
            ShowShopButton();
        }
    }

    private void ShowShopButton()
    {
        shopButton.SetActiveRecursively(true);

        // The same button serves as school or shop: only the script it invokes is switched, to the
        // SchoolButton or ShopButton component on the same object.
        if (schoolInsteadOfShop)
        {
            shopButton.GetComponent<UIButton>().scriptWithMethodToInvoke = shopButton.GetComponent<SchoolButton>();
        }
        else
        {
            shopButton.GetComponent<UIButton>().scriptWithMethodToInvoke = shopButton.GetComponent<ShopButton>();
        }
    }

    //night started (clockbutton active too)
    public void NightEnabled()
    {
        clockButton.gameObject.SetActiveRecursively(true);
    }

    public void NightStarted()
    {
        // Each step here has its mirror in DayStarted. The fader renderer is switched on before
        // the night fade starts because DayStarted leaves it disabled.
        nightPanels.ShowAll();
        moneyTopPanelTrigger.SendTriggerOnManually();
        spellBarTrigger.SendTriggerOffManually();
        Managers.Objects.NightFader.renderer.enabled = true;
        Managers.Objects.NightFader.animation.Play("FadeAlphaNight");
        // A full unit box makes the edit plane hit-testable at night; DayStarted shrinks it to
        // 0.001, which leaves almost no hit area by day.
        Managers.Objects.EditPlane.GetComponent<BoxCollider>().size = new Vector3(1, 1, 1);

        Managers.Objects.EditBorders.SetActiveRecursively(true);
        CreateFillRackButtons();
        CreateChestProgresses();
        clockButton.gameObject.SetActiveRecursively(true);
    }

    public void DayStarted()
    {
        // HeroManager.DayStarted compares this counter with startDayToAutoSpawn to decide whether
        // heroes start spawning.
        dayCounter.Day++;
        nightPanels.HideAll();
        moneyTopPanelTrigger.SendTriggerOffManually();
        spellBarTrigger.SendTriggerOnManually();
        Managers.Objects.NightFader.animation.Play("FadeAlphaDay");
        // The renderer has to stay on while the day fade plays, so HideNightFader switches it off
        // only after one second.
        StartCoroutine(HideNightFader());

        Managers.Objects.EditPlane.GetComponent<BoxCollider>().size = new Vector3(0.001f, 0.001f, 0.001f);

        Managers.Objects.EditBorders.SetActiveRecursively(false);
        DestroyFillRackButtons();
        DestroyChestProgresses();
        clockButton.gameObject.SetActiveRecursively(false);

        clock.Reset();
    }

    private IEnumerator HideNightFader()
    {
        yield return new WaitForSeconds(1);
        Managers.Objects.NightFader.renderer.enabled = false;
    }

    public void DuskStarted()
    {
    }


    /*ON EDIT BUTTON CLICKED*/

    private void CreateFillRackButtons()
    {
        StartCoroutine(CreateFillRackButtonsCoroutine());
    }

    private IEnumerator CreateFillRackButtonsCoroutine()
    {
        // Waits one frame before scanning the racks. Only racks that are not full get a button,
        // placed by mapping the rack's local x and z onto the GUI plane: a rack at (4, 0, 6) gives
        // (4, 3, 0), plus the (0, 3, 0) offset, which makes (4, 6, 0).
        yield return 0;
        foreach (FoodRack rack in Managers.Objects.Racks.GetComponentsInChildren<FoodRack>())
        {
            if (!rack.IsFull())
            {
                Transform fillButton = PoolManager.Pools["Misc"].Spawn(Managers.Prefabs.fillRackButtonPrefab);
                // Parenting under fillRacks is what lets DestroyFillRackButtons, FreezeGUI and
                // UnfreezeGUI find this button again.
                fillButton.parent = fillRacks;

                Vector3 transformingOffset = new Vector3(0, 3, 0);
                Vector3 rackPosition = rack.transform.localPosition;
                Vector3 transformedPosition = new Vector3(rackPosition.x, rackPosition.z / 2, 0);
                transformedPosition = transformedPosition + transformingOffset;
                fillButton.localPosition = transformedPosition;

                fillButton.GetComponent<FillRackButton>().rackToFill = rack;
            }
        }
    }

    private void DestroyFillRackButtons()
    {
        StartCoroutine(DestroyFillRackButtonsCoroutine());
    }

    private IEnumerator DestroyFillRackButtonsCoroutine()
    {
        // Despawns after a 0.2 second delay and takes whatever FillRackButton objects sit under
        // fillRacks at that moment, including any created during the wait.
        yield return new WaitForSeconds(0.2f);

        foreach (FillRackButton fillButton in fillRacks.GetComponentsInChildren<FillRackButton>())
        {
            fillButton.Despawn();
        }
    }

    public void RecreateFillRackButtons()
    {
        StartCoroutine(RecreateFillRackButtonsCoroutine());
    }

    private IEnumerator RecreateFillRackButtonsCoroutine()
    {
        // Waiting for the destroy coroutine to finish before creating keeps its delayed despawn
        // from removing the freshly spawned buttons.
        yield return StartCoroutine(DestroyFillRackButtonsCoroutine());
        yield return StartCoroutine(CreateFillRackButtonsCoroutine());
    }

    private void CreateChestProgresses()
    {
        StartCoroutine(CreateChestProgressesCoroutine());
    }

    private IEnumerator CreateChestProgressesCoroutine()
    {
        // Unlike racks, every cave chest gets a marker, one frame later. The offset is (1, 3.25,
        // 0), so a chest at (2, 0, 4) puts its marker at (3, 5.25, 0).
        yield return 0;
        foreach (GameObject chest in Managers.Objects.ChestManager.GetAllCaveChests())
        {
            Transform progress = PoolManager.Pools["Misc"].Spawn(Managers.Prefabs.chestProgressPrefab);
            progress.parent = chestProgresses;
            Vector3 transformingOffset = new Vector3(1, 3.25f, 0);
            Vector3 chestPosition = chest.transform.localPosition;
            Vector3 transformedPosition = new Vector3(chestPosition.x, chestPosition.z / 2, 0);
            transformedPosition = transformedPosition + transformingOffset;
            progress.transform.localPosition = transformedPosition;

            progress.GetComponent<ChestProgressScript>().Chest = chest.GetComponent<Chest>();
        }
    }

    private void DestroyChestProgresses()
    {
        StartCoroutine(DestroyChestProgressesCoroutine());
    }

    private IEnumerator DestroyChestProgressesCoroutine()
    {
        // Uses the same 0.2 second delay and parent-based search as the fill-rack buttons.
        yield return new WaitForSeconds(0.2f);

        foreach (ChestProgressScript progress in chestProgresses.GetComponentsInChildren<ChestProgressScript>())
        {
            progress.Despawn();
        }
    }

    public bool IsGUIEnabled
    {
        get { return !disabled; }
    }

    public void DisableNightGUI()
    {
        if (disabled)
        {
            //already disabled
            return;
        }
        disabled = true;
        editHidingPanel.GuiFrozen = true;
        FreezeGUI();
        shop.Disable();
    }

    /// <summary>
    /// Undoes each step of DisableNightGUI, and returns early when the GUI is already enabled.
    /// </summary>
    public void EnableNightGUI()
    {
        if (!disabled)
        {
            //already enabled
            return;
        }
        disabled = false;
        editHidingPanel.GuiFrozen = false;
        UnfreezeGUI();
        shop.Enable();
    }

    private void FreezeGUI()
    {
        buyDragon1Button.Freeze();
        buyDragon2Button.Freeze();
        buyDragon3Button.Freeze();
        buyFoodRackButton.Freeze();
        buyManaTreeButton.Freeze();
        buyChestButton.Freeze();
        buyChefButton.Freeze();
        buyTrollButton.Freeze();
        buyGremlinButton.Freeze();
        buyGnomeButton.Freeze();
        buyFrogButton.Freeze();
        buyWhispButton.Freeze();
        magicJewel.Freeze();

        // Only fill-rack buttons already under fillRacks are frozen; buttons spawned later are not
        // touched here.
        foreach (FillRackButton fillButton in fillRacks.GetComponentsInChildren<FillRackButton>())
        {
            fillButton.Freeze();
        }

        editButton.controlIsEnabled = false;
        editXButton.controlIsEnabled = false;
        sellButton.controlIsEnabled = false;
        shopButton.GetComponent<UIButton>().controlIsEnabled = false;
        jeweleryButton.controlIsEnabled = false;
        clockButton.controlIsEnabled = false;
        questDoneButton.controlIsEnabled = false;
        tab1Button.controlIsEnabled = false;
        tab2Button.controlIsEnabled = false;
        tab3Button.controlIsEnabled = false;

        // Disabling the tabs' controls is backed up by shrinking their colliders to 0.01. The
        // sizes must be saved before the shrink so that UnfreezeGUI can restore them.
        BoxCollider tab1ButtonCollider = tab1Button.GetComponent<BoxCollider>();
        BoxCollider tab2ButtonCollider = tab2Button.GetComponent<BoxCollider>();
        BoxCollider tab3ButtonCollider = tab3Button.GetComponent<BoxCollider>();
        tab1ButtonColliderSize = tab1ButtonCollider.size;
        tab2ButtonColliderSize = tab2ButtonCollider.size;
        tab3ButtonColliderSize = tab3ButtonCollider.size;
        tab1ButtonCollider.size = new Vector3(0.01f, 0.01f, 0.01f);
        tab2ButtonCollider.size = new Vector3(0.01f, 0.01f, 0.01f);
        tab3ButtonCollider.size = new Vector3(0.01f, 0.01f, 0.01f);
    }

    private void UnfreezeGUI()
    {
        buyDragon1Button.Unfreeze();
        buyDragon2Button.Unfreeze();
        buyDragon3Button.Unfreeze();
        buyFoodRackButton.Unfreeze();
        buyManaTreeButton.Unfreeze();
        buyChestButton.Unfreeze();
        buyChefButton.Unfreeze();
        buyTrollButton.Unfreeze();
        buyGremlinButton.Unfreeze();
        buyGnomeButton.Unfreeze();
        buyFrogButton.Unfreeze();
        buyWhispButton.Unfreeze();
        magicJewel.Unfreeze();

        foreach (FillRackButton fillButton in fillRacks.GetComponentsInChildren<FillRackButton>())
        {
            fillButton.Unfreeze();
        }

        editButton.controlIsEnabled = true;
        editXButton.controlIsEnabled = true;
        sellButton.controlIsEnabled = true;
        shopButton.GetComponent<UIButton>().controlIsEnabled = true;
        jeweleryButton.controlIsEnabled = true;
        clockButton.controlIsEnabled = true;
        questDoneButton.controlIsEnabled = true;
        tab1Button.controlIsEnabled = true;
        tab2Button.controlIsEnabled = true;
        tab3Button.controlIsEnabled = true;

        BoxCollider tab1ButtonCollider = tab1Button.GetComponent<BoxCollider>();
        BoxCollider tab2ButtonCollider = tab2Button.GetComponent<BoxCollider>();
        BoxCollider tab3ButtonCollider = tab3Button.GetComponent<BoxCollider>();
        // Restores the sizes that FreezeGUI saved; the disabled flag ensures a freeze always came
        // first.
        tab1ButtonCollider.size = tab1ButtonColliderSize;
        tab2ButtonCollider.size = tab2ButtonColliderSize;
        tab3ButtonCollider.size = tab3ButtonColliderSize;
    }


    public void EnableJeweleryGUI()
    {
        SetEnabledJeweleryGUI(true);
    }

    public void DisableJeweleryGUI()
    {
        SetEnabledJeweleryGUI(false);
    }

    private void SetEnabledJeweleryGUI(bool enabled)
    {
        // The same flag goes to every UIButton under the Jewelery object and to each artifact
        // place in ProductHandler.places.
        foreach (UIButton button in Managers.Objects.Jewelery.GetComponentsInChildren<UIButton>())
        {
            button.controlIsEnabled = enabled;
        }
        foreach (ArtifactPlace artifactPlace in Managers.Objects.ProductHandler.GetComponent<ProductHandler>().places)
        {
            artifactPlace.Enable(enabled);
        }
    }

    public void EnableSchoolGUI()
    {
        SetEnabledSchool(true);
    }

    public void DisableSchoolGUI()
    {
        SetEnabledSchool(false);
    }

    private void SetEnabledSchool(bool enabled)
    {
        // Only UIButton controls under the School object are switched; nothing else there changes.
        foreach (UIButton button in Managers.Objects.School.GetComponentsInChildren<UIButton>())
        {
            button.controlIsEnabled = enabled;
        }
    }

    public void RefreshTab1()
    {
        // Locked is the inverse of the player's unlock check. Each button's Locked is set before
        // its Refresh, so the refresh sees the new state.
        buyDragon1Button.Locked = !Managers.Player.IsDragonEnabled(CHAPTER_DRAGON_ORDER.FIRST);
        buyDragon2Button.Locked = !Managers.Player.IsDragonEnabled(CHAPTER_DRAGON_ORDER.SECOND);
        buyDragon3Button.Locked = !Managers.Player.IsDragonEnabled(CHAPTER_DRAGON_ORDER.THIRD);
        buyDragon1Button.Refresh();
        buyDragon2Button.Refresh();
        buyDragon3Button.Refresh();
    }

    public void RefreshTab2()
    {
        buyChestButton.Locked = !Managers.Player.ChestEnabled;
        buyFoodRackButton.Locked = !Managers.Player.FoodRackEnabled;
        buyManaTreeButton.Locked = !Managers.Player.ManaTreeEnabled;
        buyChefButton.Locked = !Managers.Player.ChefEnabled;
        buyChestButton.Refresh();
        buyFoodRackButton.Refresh();
        buyManaTreeButton.Refresh();
        buyChefButton.Refresh();
    }

    public void RefreshTab3()
    {
        buyTrollButton.Locked = !Managers.Player.TrollEnabled;
        buyGremlinButton.Locked = !Managers.Player.GremlinEnabled;
        buyGnomeButton.Locked = !Managers.Player.GnomeEnabled;
        buyFrogButton.Locked = !Managers.Player.FrogEnabled;
        buyWhispButton.Locked = !Managers.Player.WhispEnabled;
        buyTrollButton.Refresh();
        buyGremlinButton.Refresh();
        buyGnomeButton.Refresh();
        buyFrogButton.Refresh();
        buyWhispButton.Refresh();
    }

    public void RefreshSpellBar()
    {
        spell1Button.RefreshButton();
        spell2Button.RefreshButton();
        spell3Button.RefreshButton();
    }


    public void BringDragonsPanelForward()
    {
        // Each Bring method refreshes its tab's lock states after bringing the panel in, so
        // unlocks gained since the panel was last shown appear.
        panelManager.BringIn(panelDragons);
        RefreshTab1();
    }

    public void BringStuffPanelForward()
    {
        panelManager.BringIn(panelStuff);
        RefreshTab2();
    }

    public void BringCreaturesPanelForward()
    {
        panelManager.BringIn(panelCreatures);
        RefreshTab3();
    }


    public void ShowImpHelp()
    {
        StartCoroutine(ShowImpHelpCoroutine());
    }

    private IEnumerator ShowImpHelpCoroutine()
    {
        //need to bring creatures panel
        BringCreaturesPanelForward();
        yield return new WaitForSeconds(0.1f);
        impInfoFSM.Fsm.Event("Clicked");
    }
}
