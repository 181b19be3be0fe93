/*
 * Switches between the cave view and the jewelery view. SwapToJewelery turns on the jewelery
 * camera and recreates the voodoo doll. On the first entry of a fresh game it also adds gift gems
 * to the cave chests. It then refreshes the gem labels, plays the fire sound, restores the
 * achievement place and sends its event to the PlayMaker FSMs. SwapToCave switches the cameras
 * back, refreshes gem counts, stops the sound, sends the cave event and collects coins that fell
 * out of view. Both end by raising Swap with whether the destination is the cave.
 */
using UnityEngine;

public class CaveJewelerySwapManager : MonoBehaviour
{
    public delegate void SwapHandler(bool toCave);

    private static CaveJewelerySwapManager instance = null;

    public GEM_TYPE giftGemType;
    private GameObject voodooDollObject;
    public PlayMakerFSM[] fsms;
    public ArtifactPlace achievementPlace;
    public int numberOfGiftGems = 3;

    /// <summary>
    /// Kept only on this instance and never saved. Gifts are therefore given at most once per scene
    /// load, and only in a game that was not restored and when the day is 0 or more.
    /// </summary>
    private bool firstJeweleryEnter = true;

    public string toCaveEventName = "GOING_TO_CAVE";
    public string toJeweleryEventName = "GOING_TO_JEWELERY";
    public bool autoBuyPattern = true;

    public event SwapHandler Swap;

    public static CaveJewelerySwapManager GetInstance()
    {
        if (instance == null)
        {
            instance = FindObjectOfType(typeof(CaveJewelerySwapManager)) as CaveJewelerySwapManager;
            if (instance == null)
            {
                Debug.LogError("No CaveJewelerySwapManager found!");
            }
        }
        return instance;
    }

    public void SwapToJewelery()
    {
        ChangeCameras(false);
        CreateVoodooDoll();
        if (firstJeweleryEnter && !SaveGameManager.instance.RestoredGame && Managers.Gui.dayCounter.Day >= 0)
        {
            firstJeweleryEnter = false;
            // Each gift goes to the first cave chest that is not full. Once GetNotFullCaveChest
            // returns null, the remaining gifts are dropped.
            CreateGiftGems(numberOfGiftGems);
        }
        Managers.Objects.JeweleryGemLabels.UpdateJeweleryGems();
        Managers.Audio.Fire.Play();
        RestorePlaces();
        SendEventToFsms(toJeweleryEventName);

        if (Swap != null)
        {
            Swap(false);
        }
    }

    public void SwapToCave()
    {
        ChangeCameras(true);
        Managers.Objects.ChestManager.TriggerGemCountChanged();
        Managers.Audio.Fire.Stop();
        SendEventToFsms(toCaveEventName);
        CleanLostIncomeCoins();

        if (Swap != null)
        {
            Swap(true);
        }
    }

    private void ChangeCameras(bool toCave)
    {
        Managers.Objects.CaveCamera.enabled = toCave;
        Managers.Objects.NightCamera.enabled = toCave;
        Managers.Objects.GUICamera.enabled = toCave;
        Managers.Objects.JeweleryCamera.enabled = !toCave;
        // The school camera is switched off in both directions.
        Managers.Objects.SchoolCamera.enabled = false;
        // The first UI camera entry is pointed at the camera of the view being shown.
        UIManager.instance.uiCameras[0].camera = toCave ? Managers.Objects.GUICamera : Managers.Objects.JeweleryCamera;
    }

    private void SendEventToFsms(string eventName)
    {
        foreach (PlayMakerFSM fsm in fsms)
        {
            fsm.Fsm.Event(eventName);
        }
    }

    public void PutGemInJeweleryChest(GemScript gem)
    {
        // Moves the gem to a random spot in the jewelery chest's area, tilts its "view" child and
        // parents the gem to that chest. It also disables the gem's pick-up script and its cursor
        // change.
        Vector3 itemPosition = Managers.Objects.ChestManager.ChestJewelery.GetComponent<Area>().GetRandomPositionFromArea();
        gem.gameObject.transform.position = itemPosition;
        gem.transform.FindChild("view").transform.rotation = Quaternion.Euler(-30, 0, 0);
        
        gem.gameObject.transform.parent = Managers.Objects.ChestManager.ChestJewelery.transform;
        
        gem.gameObject.GetComponent<GemPickUp>().enabled = false;
        gem.GetComponent<ChangeCursorAction>().deactivated = true;
    }

    private void CreateGiftGems(int count)
    {
        for (int i = 0; i < count; i++)
        {
            CreateGiftGem();
        }
    }

    private void CreateGiftGem()
    {
        GameObject caveChest = Managers.Objects.ChestManager.GetNotFullCaveChest();
        if (caveChest != null)
        {
            Chest chest = caveChest.GetComponent<Chest>();
            chest.AddGem(giftGemType);
        }
    }

    private void CreateVoodooDoll()
    {
        if (voodooDollObject != null)
        {
            // The previous doll is destroyed, so each visit leaves exactly one doll.
            Destroy(voodooDollObject);
        }
        voodooDollObject = (GameObject)Instantiate(Managers.Prefabs.voodooDollPrefab);
        // The prefab's local position is saved before reparenting, because setting the parent
        // keeps the world position. Restoring it keeps the prefab's offset relative to Jewelery.
        Vector3 tmp = voodooDollObject.transform.localPosition;
        voodooDollObject.transform.parent = Managers.Objects.Jewelery.transform;
        voodooDollObject.transform.localPosition = tmp;
    }

    private void CleanLostIncomeCoins()
    {
        foreach (IncomeCoin incomeCoin in PoolManager.Pools["Misc"].group.GetComponentsInChildren<IncomeCoin>())
        {
            // A coin below y = -20 counts as lost and is treated as caught.
            if (incomeCoin.transform.position.y < -20)
            {
                incomeCoin.CoinCatched();
            }
        }
    }

    public int CountIncomeCoinsInBasket()
    {
        int count = 0;
        foreach (IncomeCoin incomeCoin in PoolManager.Pools["Misc"].group.GetComponentsInChildren<IncomeCoin>())
        {
            // Counts only coins the pool reports as spawned; despawned coins that are still
            // children are skipped.
            if (PoolManager.Pools["Misc"].IsSpawned(incomeCoin.transform))
            {
                count++;
            }
        }
        return count;
    }

    private void RestorePlaces()
    {
        if (achievementPlace != null)
        {
            achievementPlace.Restore();
            // The place is restored once and then the field is cleared, so later swaps skip this
            // until it is set again.
            achievementPlace = null;
        }
    }
}
