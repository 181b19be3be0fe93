using UnityEngine;

/// <summary>
/// Class handling chest GameObject states, animations and state changes.
/// Methods implemented here are called by the chest visual FSM and ChestManager's FSM.
/// </summary>
public class Chest : MonoBehaviour
{
    /// <summary>
    /// Lvl1..Lvl3 GameObjects are cached in Start from the sprites so RefreshLevel can toggle whole
    /// hierarchies without repeated lookups.
    /// </summary>
    private GameObject chestLvl1GO;
    private GameObject chestLvl2GO;
    private GameObject chestLvl3GO;
    public PackedSprite chestLvl1;
    public PackedSprite chestLvl2;
    public PackedSprite chestLvl3;
    public int[] gemCounts;

    public int capacityLvl1 = 40;
    public int capacityLvl2 = 50; // 2nd shop level => 40 + 10 = 50
    public int capacityLvl3 = 60; // 3rd shop levle => 50 + 10 = 60
    /// <summary>
    /// Overwritten by RefreshLevel in Start, so this initial value only matters if IsFull is called
    /// before Start runs.
    /// </summary>
    private int capacity = 3;
    /// <summary>
    /// Starts true so the first AnimClose (e.g. from ItemBought) plays "close"; AnimOpen does
    /// nothing until a close has happened.
    /// </summary>
    private bool chestOpen = true;

    public int Capacity
    {
        get { return capacity; }
    }

    public int GetGemCount(GEM_TYPE type)
    {
        // Gem counts are indexed by the manager's gem type index, so gemCounts must have one slot
        // per entry in Managers.Gems.gemTypes.
        return gemCounts[Managers.Gems.GetGemTypeIndex(type)];
    }

    public void SetGemCount(GEM_TYPE type, int count)
    {
        gemCounts[Managers.Gems.GetGemTypeIndex(type)] = count;
    }

    void Start()
    {
        chestLvl1GO = chestLvl1.gameObject;
        chestLvl2GO = chestLvl2.gameObject;
        chestLvl3GO = chestLvl3.gameObject;

        // Both upgrade events call the same refresh, which re-reads the player's upgrade flags
        // rather than trusting which event fired.
        Managers.Player.Chest2Upgraded += RefreshLevel;
        Managers.Player.Chest3Upgraded += RefreshLevel;
        RefreshLevel();

        Managers.Objects.CaveGameManager.NightStarted += MakeClickable;
        Managers.Objects.CaveGameManager.DayStarted += MakeNonClickable;

        // Selling is only allowed while at least two cave chests are registered, so the last chest
        // can never be sold.
        MakeChestsSellable(Managers.Objects.ChestManager.GetAllCaveChests().Count >= 2);
        
        // An array serialized with length zero gets one slot per gem type; a non-empty serialized
        // array is kept as is, even if its length differs.
        if (gemCounts.Length == 0)
        {
            gemCounts = new int[Managers.Gems.gemTypes.Length]; // number of gem types
        }
    }

    private void RefreshLevel()
    {
        // The highest owned upgrade wins: with both flags set, capacity is capacityLvl3 (60 by
        // default) and only the level 3 visual is active.
        if (Managers.Player.Chest3Upgrade)
        {
            capacity = capacityLvl3;
            chestLvl1GO.SetActiveRecursively(false);
            chestLvl2GO.SetActiveRecursively(false);
            chestLvl3GO.SetActiveRecursively(true);
        }
        else if (Managers.Player.Chest2Upgrade)
        {
            capacity = capacityLvl2;
            chestLvl1GO.SetActiveRecursively(false);
            chestLvl2GO.SetActiveRecursively(true);
            chestLvl3GO.SetActiveRecursively(false);
        }
        else
        {
            capacity = capacityLvl1;
            chestLvl1GO.SetActiveRecursively(true);
            chestLvl2GO.SetActiveRecursively(false);
            chestLvl3GO.SetActiveRecursively(false);
        }
    }

    /// <summary>
    /// All three sprites play the animation, including inactive ones, so whichever level becomes
    /// visible later is already in the same open/closed pose.
    /// </summary>
    private void Anim(string animationName)
    {
        chestLvl1.PlayAnim(animationName);
        chestLvl2.PlayAnim(animationName);
        chestLvl3.PlayAnim(animationName);
    }

    /// <summary>
    /// Called by chest visual FSM when chest should be opened.
    /// </summary>
    public void AnimOpen()
    {
        if (!chestOpen)
        {
            this.Anim("open");
            chestOpen = true;
        }
    }

    /// <summary>
    /// Called by chest visual FSM when chest should be closed.
    /// </summary>
    public void AnimClose()
    {
        if (chestOpen)
        {
            this.Anim("close");
            chestOpen = false;
        }
    }

    /// <summary>
    /// Returns true if capacity of gems is reached.
    /// </summary>
    public bool IsFull()
    {
        // A negative capacity means unlimited, so the chest is never full.
        if (capacity < 0)
        {
            return false;
        }
        // Uses >= so a chest that already holds more than capacity (e.g. from serialized counts)
        // still reports full; e.g. 40 gems with capacity 40 is full.
        return this.GetNumberOfGemsInChest() >= capacity;
    }

    /// <summary>
    /// Returns array of numbers of available gems for every gem type.
    /// </summary>
    /// <returns> Array of number of available gems for every gem type. </returns>
    public int[] GetAllGems()
    {
        // A copy is returned so callers cannot change the chest contents without going through
        // SetGemCount and the change notification.
        int[] copy = new int[gemCounts.Length];
        System.Array.Copy(gemCounts, copy, gemCounts.Length);
        return copy;
    }

    /// <summary>
    /// Returns number of gems in the chest.
    /// </summary>
    /// <returns> Number of gems in the chest. </returns>
    public int GetNumberOfGemsInChest()
    {
        int sum = 0;
        for (int i = 0; i < gemCounts.Length; i++ )
        {
            sum += gemCounts[i];
        }
        return sum;
    }

    /// <summary>
    /// Returns true if gem of specified type is present at least once in the chest.
    /// </summary>
    /// <param name="type"> Type of gem to search in the chest. </param>
    /// <returns> True if gem of specified type is present. </returns>
    public bool ExistsGemOfType(GEM_TYPE type)
    {
        return GetNumberOfGemOfType(type) > 0;
    }

    /// <summary>
    /// Returns number of gems of specified type in the chest.
    /// </summary>
    /// <param name="type"> Chest gem type to search in the chest. </param>
    /// <returns> Number of gems of specified type in the chest. </returns>
    public int GetNumberOfGemOfType(GEM_TYPE type)
    {
        return GetGemCount(type);
    }

    /// <summary>
    /// Removes one gem of specified type from the chest.
    /// </summary>
    /// <param name="type"> Chest gem type to remove from the chest. </param>
    public void RemoveGem(GEM_TYPE type)
    {
        // Removing from an empty slot only logs a warning and sends no change notification.
        int number = GetNumberOfGemOfType(type);

        if (number > 0)
        {
            number--;
            SetGemCount(type, number);
            Managers.Objects.ChestManager.TriggerGemCountChanged();
        }
        else
        {
            Debug.LogWarning("Can't remove gem of type: " + type.ToString());
        }
    }

    /// <summary>
    /// Removes specified count of gems of the specified type from the chest.
    /// </summary>
    /// <param name="type"> Gem type to remove from the chest. </param>
    /// <param name="removeAmount"> Gem count to remove from the chest. </param>
    /// <returns> Count of removed gems. </returns>
    public int RemoveGems(GEM_TYPE type, int removeAmount)
    {
        int amount = GetGemCount( type );
        // Clamped to what is present: asking for 10 with 3 stored removes 3 and returns 3. The
        // change event fires even when nothing was removed.
        int removedAmount = System.Math.Min(amount, removeAmount);
        amount -= removedAmount;
        this.SetGemCount(type, amount);

        Managers.Objects.ChestManager.TriggerGemCountChanged();

        return removedAmount;
    }

    /// <summary>
    /// Removes all gems of all types from the chest.
    /// Used when hero sold cave.
    /// </summary>
    public void ClearGems()
    {
        // No gem count change notification is sent here, unlike the other mutators.
        for (int i = 0; i < gemCounts.Length; i++)
        {
            gemCounts[i] = 0;
        }
    }

    /// <summary>
    /// Adds one gem of the specified type to the chest.
    /// </summary>
    /// <param name="gemType"> Type of gem to add to the chest. </param>
    public void AddGem(GEM_TYPE gemType)
    {
        // A full chest silently ignores the gem; callers needing to know use AddGems, which
        // reports how many were actually added.
        if (IsFull())
        {
            return; // cannot add more gem to chest
        }

        int gemCount = GetGemCount( gemType );
        gemCount++;
        SetGemCount(gemType, gemCount);

        Managers.Objects.ChestManager.TriggerGemCountChanged();
    }

    /// <summary>
    /// Dedicates specified count of gems of the specified type to the cave.
    /// </summary>
    /// <param name="gemType"> Type of gems to dedicate to the cave. </param>
    /// <param name="count"> Count of gems to dedicate to the cave. </param>
    /// <returns> Count of gems dedicated to the cave. </returns>
    public int AddGems(GEM_TYPE gemType, int count)
    {
        int remainingCount = count;
        // Adds one at a time so the capacity check runs per gem; e.g. 40 capacity, 37 stored,
        // count 5 adds 3 and returns 3, firing three change events.
        while (remainingCount > 0 && !IsFull())
        {
            AddGem(gemType);
            remainingCount--;
        }

        return count - remainingCount;
    }

    /// <summary>
    /// Called when GameObject should not receive mouse click events.
    /// </summary>
    public void MakeNonClickable()
    {
        // Shrinking the collider to almost nothing stops clicks while keeping the component
        // enabled; MakeClickable restores this fixed size.
        this.GetComponent<BoxCollider>().size = new Vector3(0.01f, 0.01f, 0.01f);
    }

    /// <summary>
    /// Called when GameObject should receive mouse click events.
    /// </summary>
    public void MakeClickable()
    {
        this.GetComponent<BoxCollider>().size = new Vector3(1.5f, 1f, 3.5f);
    }

    private void ItemBought()
    {
        Managers.Objects.ChestManager.RegisterCaveChest(this.gameObject);
        // Recomputed after registering, so buying the second chest makes both chests sellable.
        MakeChestsSellable(Managers.Objects.ChestManager.GetAllCaveChests().Count >= 2);
        AnimClose();
    }

    /// <summary>
    /// Cancelling a purchase only drops the event subscriptions, since the chest was never
    /// registered with ChestManager.
    /// </summary>
    private void ItemBuyingCancelled()
    {
        Managers.Objects.CaveGameManager.NightStarted -= MakeClickable;
        Managers.Objects.CaveGameManager.DayStarted -= MakeNonClickable;
        Managers.Player.Chest2Upgraded -= RefreshLevel;
        Managers.Player.Chest3Upgraded -= RefreshLevel;
    }

    private void ItemSold()
    {
        // Unregister first so the sellable check below counts the remaining chests; dropping to
        // one chest makes it unsellable.
        Managers.Objects.ChestManager.UnregisterCaveChest(this.gameObject);

        Managers.Objects.CaveGameManager.NightStarted -= MakeClickable;
        Managers.Objects.CaveGameManager.DayStarted -= MakeNonClickable;

        Managers.Player.Chest2Upgraded -= RefreshLevel;
        Managers.Player.Chest3Upgraded -= RefreshLevel;
        MakeChestsSellable(Managers.Objects.ChestManager.GetAllCaveChests().Count >= 2);
    }

    private void MakeChestsSellable(bool sellable)
    {
        foreach (GameObject chest in Managers.Objects.ChestManager.GetAllCaveChests())
        {
            // Every registered cave chest must have a SellableItem in its children or this throws.
            chest.GetComponentInChildren<SellableItem>().Sellable = sellable;
        }
    }
}
