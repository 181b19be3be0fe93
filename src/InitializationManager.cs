/*
 * Sets up the cave scene once saved data has finished loading, choosing between building a fresh
 * game and rebuilding a saved one. Start registers a callback with SaveGameManager, and that
 * callback starts a coroutine. The coroutine first holds mana tree positions steady across one
 * frame, then branches on RestoredGame. The fresh path instantiates the nest, food rack, chest and
 * mana tree at the inspector positions, copies the feature flags into the player manager and
 * starts the tutorial. The restored path asks each manager to rebuild its own state, and both
 * paths end by starting the night through CaveGameManager.
 */
using UnityEngine;
using System.Collections;
public class InitializationManager : MonoBehaviour
{
    /// <summary>
    /// These positions are applied as localPosition after parenting, so each is measured from the
    /// container the object ends up under, not in world space.
    /// </summary>
    public Vector3 initialNestPosition = new Vector3(0, 0, -4);
    public Vector3 initialRackPosition = new Vector3(-10, 0, -12);
    public Vector3 initialChestPosition = new Vector3(8, 0, 2);
    public Vector3 initialManaTreePosition = new Vector3(11, 0, -7);

    /// <summary>
    /// Feature switches copied into Managers.Player only on a fresh game; the restored path never
    /// reads them.
    /// </summary>
    public bool dragon1Enabled = true;
    public bool dragon2Enabled = false;
    public bool dragon3Enabled = false;
    public bool chestEnabled = true;
    public bool foodRackEnabled = true;
    public bool manaTreeEnabled = true;
    public bool chefEnabled = true;
    public bool trollEnabled = true;
    public bool gnomeEnabled = true;
    public bool gremlinEnabled = true;
    public bool frogEnabled = true;
    public bool whispEnabled = true;
    public bool mamaCursorEnabled = true;
    public bool freezeTimeEnabled = true;
    public bool partyTimeEnabled = true;
    public bool shopEnabled = true;

    void Start()
    {
        // Initialization waits for loading to finish because the branch below depends on
        // SaveGameManager.instance.RestoredGame.
        SaveGameManager.instance.CallWhenDoneLoading(LoadingDone);
    }
    void LoadingDone()
    {
        StartCoroutine(LoadingDoneCoroutine());
    }
    /// <summary>
    /// Snapshot of world positions, one entry per ManaTree found, filled just before the one-frame
    /// wait and read back right after it.
    /// </summary>
    private Vector3[] manaTreesPositionsPatch;
    void SaveManaTreesPositionsPatch()
    {
        Object[] manaTrees = GameObject.FindObjectsOfType(typeof(ManaTree));
        manaTreesPositionsPatch = new Vector3[manaTrees.Length];
        for (int i = 0; i < manaTrees.Length; i++)
        {
            manaTreesPositionsPatch[i] = ((ManaTree)manaTrees[i]).transform.position;
        }
    }
    void LoadManaTreesPositionsPatch()
    {
        // Writes positions back by index, so it relies on FindObjectsOfType returning the same
        // trees in the same order as when the snapshot was taken.
        Object[] manaTrees = GameObject.FindObjectsOfType(typeof(ManaTree));
        for (int i = 0; i < manaTrees.Length; i++)
        {
            ((ManaTree)manaTrees[i]).transform.position = manaTreesPositionsPatch[i];
        }
    }

    void PrintManaTreePositions(string prefix)
    {
        Object[] manaTrees = GameObject.FindObjectsOfType(typeof(ManaTree));
        foreach (ManaTree manaTree in manaTrees)
        {
            Debug.Log(prefix + "ManaTree position: " + manaTree.transform.position);
        }
    }

    IEnumerator LoadingDoneCoroutine()
    {
        // Capture positions, let one frame pass (yield return 0 resumes on the next frame), then
        // put them back, so any movement of the trees during that frame is undone before either
        // initialization path runs.
        SaveManaTreesPositionsPatch();
        yield return 0;
        LoadManaTreesPositionsPatch();

        if (SaveGameManager.instance.RestoredGame)
        {
            RestoredInitialization();
        }
        else
        {
            NotRestoredInitialization();
        }
    }

    void NotRestoredInitialization()
    {
        // A fresh game always starts the counter at day 1.
        Managers.Gui.dayCounter.ShowDay(1);

        // instantiate nest and place cursor
        GameObject nest = (GameObject)Instantiate(Managers.Prefabs.nest1Prefab);
        // Parent first, then set localPosition, so initialNestPosition is taken relative to the
        // Nests container.
        nest.transform.parent = Managers.Objects.Nests.transform;
        nest.transform.localPosition = this.initialNestPosition;

        // trigger population change, so nest reacts
        Managers.Player.TriggerPopulationChanged();

        // instantiate food shelf and fill it full
        GameObject foodRack = (GameObject)Instantiate(Managers.Prefabs.foodRackPrefab);
        foodRack.transform.parent = Managers.Objects.Racks.transform;
        foodRack.transform.localPosition = this.initialRackPosition;
        // The rack is handed to the food manager before FillRackFull is called on it.
        Managers.Food.RegisterFoodRack(foodRack);
        foodRack.GetComponent<FoodRack>().FillRackFull();

        // instantiate chest
        GameObject chest = (GameObject)Instantiate(Managers.Prefabs.chestPrefab);
        chest.transform.parent = Managers.Objects.ChestManager.Chests.transform;
        chest.transform.localPosition = this.initialChestPosition;
        // The chest is registered as a cave chest before AnimClose is played on it.
        Managers.Objects.ChestManager.RegisterCaveChest(chest);
        chest.GetComponent<Chest>().AnimClose();

        // instantiate mana tree
        GameObject manaTree = (GameObject)Instantiate(Managers.Prefabs.manaTreePrefab);
        // RegisterManaTree reparents the tree under the ManaTrees container while keeping its
        // local coordinates, so the position set on the next line is relative to that container.
        Managers.Mana.RegisterManaTree(manaTree.GetComponent<ManaTree>());
        manaTree.transform.localPosition = this.initialManaTreePosition;

        // With the defaults, dragon1Enabled is the only dragon flag set to true.
        Managers.Player.Dragon1Enabled = dragon1Enabled;
        Managers.Player.Dragon2Enabled = dragon2Enabled;
        Managers.Player.Dragon3Enabled = dragon3Enabled;
        Managers.Player.ChestEnabled = chestEnabled;
        Managers.Player.ChefEnabled = chefEnabled;
        Managers.Player.FoodRackEnabled = foodRackEnabled;
        Managers.Player.ManaTreeEnabled = manaTreeEnabled;
        Managers.Player.TrollEnabled = trollEnabled;
        Managers.Player.GnomeEnabled = gnomeEnabled;
        Managers.Player.GremlinEnabled = gremlinEnabled;
        Managers.Player.FrogEnabled = frogEnabled;
        Managers.Player.WhispEnabled = whispEnabled;
        Managers.Player.SpellMamaCursorEnabled = mamaCursorEnabled;
        Managers.Player.SpellFreezeTimeEnabled = freezeTimeEnabled;
        Managers.Player.SpellPartyTimeEnabled = partyTimeEnabled;

        // Registers any tree under the ManaTrees container that is not yet known, then spreads
        // Managers.Player.Mana over the trees in list order.
        Managers.Mana.RestoreMana();

        Managers.Player.ShopEnabled = shopEnabled;

        // finally start tutorial
        Managers.Objects.TutorialManager.StartTutorial();
        // Refresh runs after every flag above, ShopEnabled included, has been written.
        Managers.Gui.shop.Refresh();
        Managers.Objects.CaveGameManager.StartNight();
    }

    void RestoredInitialization()
    {
        // On a restored game nothing is instantiated here; each manager rebuilds its own objects
        // and state from saved data.
        Managers.Objects.DragonManager.Restore();
        Managers.Food.Restore();
        Managers.Objects.ChestManager.Restore();
        // The Chef getter searches the scene by type, so it is null when no ChefScript exists, and
        // the restore is then skipped.
        if (Managers.Objects.Chef != null)
        {
            Managers.Objects.Chef.Restore();
        }

        Managers.Objects.QuestManager.RestoreQuest();
        // The tutorial is marked as skipped rather than started.
        Managers.Objects.TutorialManager.Skipped = true;

        // Active mana
        Managers.Player.Restore();
        Managers.Mana.RestoreMana();
        // Assigning Day to itself runs the property's setter again with the value it already
        // holds.
        Managers.Gui.dayCounter.Day = Managers.Gui.dayCounter.Day;
        
        // When saved data reports the day as in this cave, looked up by thisCaveIndex, the counter
        // is moved back by one, so a stored Day of 5 becomes 4.
        if (SaveDataContainer.Instance.IsDayInCave(Managers.Objects.CaveGameManager.thisCaveIndex))
        {
            Managers.Gui.dayCounter.Day--;
        }

        // restore removal status of debrises
        foreach (var debris in Managers.Objects.Debrises.GetComponentsInChildren<Debris>())
        {
            debris.RestoreRemovalStatus();
        }

        Managers.Objects.CreatureManager.CheckGnomes();
        Managers.Gui.shop.Refresh();

        Managers.Player.TriggerPopulationChanged();
        // setup Jackpot digits etc.
        Managers.Gui.Restore();
        Managers.Objects.ProductHandler.GetComponent<ProductHandler>().useArtifactGenerator = true;
        Managers.Objects.School.GetComponentInChildren<School>().Restore();

        Managers.Objects.ExpertStarsManager.Restore();

        // start the game after everything is restored
        Managers.Objects.CaveGameManager.StartNight();
    }
}
