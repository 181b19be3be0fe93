using UnityEngine;

public class ManaTree : MonoBehaviour 
{
    //all spots for displaying mana on tree
    public ManaSpot[] manaSpots;

    /// <summary>
    /// Each spot holds at most one ball, so the spot count is the tree's maximum mana.
    /// </summary>
    public int Capacity
    {
        get { return manaSpots.Length; }
    }

    public int ManaCount
    {
        get
        {
            int manaCount = 0;
            foreach (ManaSpot spot in manaSpots)
            {
                if (!spot.Empty)
                    manaCount++;
            }
            return manaCount;
        }
    }

    // register an event for the game event manager (handles visibility of clickable boxcollider)
    void Start()
    {
		Managers.Objects.CaveGameManager.NightStarted += MakeClickable;
		Managers.Objects.CaveGameManager.DayStarted += MakeNonClickable;

		// All registered trees become sellable only while at least two are registered, and this
		// rechecks that on start.
		MakeManaTreesSellable(Managers.Mana.GetAllManaTrees().Count >= 2);
    }

    public ManaSpot GetRandomEmptySpot()
    {
        return GetRandomSpot(true);
    }

    private ManaSpot GetRandomFullSpot()
    {
        return GetRandomSpot(false);
    }

    /// <summary>
    /// Returns null when no spot matches, including when manaSpots is empty, because both checks
    /// then read true.
    /// </summary>
    private ManaSpot GetRandomSpot(bool searchEmpty)
    {
        // if searching for empty spot and manatree is full, the spot cant be found (same with searching a full spot and the manatree is empty)
        if (searchEmpty && IsManaTreeFull())
            return null;
        if (!searchEmpty && IsManaTreeEmpty())
            return null;

        // The loop ends only because the checks above guarantee a matching spot; without them a
        // full or empty tree would spin forever.
        ManaSpot spot = null;
        do
        {
            int randomIndex = Random.Range(0, manaSpots.Length);
            ManaSpot randomSpot = manaSpots[randomIndex];
            if (searchEmpty && randomSpot.Empty)
                spot = randomSpot;
            if (!searchEmpty && !randomSpot.Empty)
                spot = randomSpot;
        } while (spot == null);

        return spot;
    }

    public bool IsManaTreeFull()
    {
        foreach(ManaSpot spot in manaSpots)
        {
            if (spot.Empty)
                return false;
        }
        return true;
    }

    public bool IsManaTreeEmpty()
    {
        foreach (ManaSpot spot in manaSpots)
        {
            if (!spot.Empty)
                return false;
        }
        return true;
    }

    // create a manaball from the pool and set it to one of the spots
    private void CreateMana(ManaSpot spot)
    {
        if (spot != null && spot.Empty)
        {
            // Parenting happens before SetManaBall so its zero local position puts the ball on
            // this spot.
            Transform newManaBall = PoolManager.Pools["Misc"].Spawn(Managers.Prefabs.manaBallPrefab);
            newManaBall.parent = spot.transform;
            spot.SetManaBall(newManaBall);
        }
    }

    // add one mana to the tree
    public void AddMana()
    {
        if (IsManaTreeFull())
            return;

        // The full check above means this spot is never null here.
        AddMana(GetRandomEmptySpot());
    }

    //add mana to a spot
    public void AddMana(ManaSpot spot)
    {
        // The player's mana rises only when a spot was actually filled.
        if (spot.Empty)
        {
            CreateMana(spot);

            Managers.Player.Mana++;
        }
    }

    // add many mana to the tree
    public void AddMana(int count)
    {
        // Extra iterations past capacity do nothing: 3 free spots and a count of 5 add 3 balls and
        // raise the player's mana by 3.
        for (int i = 0; i < count; i++)
            AddMana();
    }

    // remove one mana from the tree
    public void RemoveMana()
    {
        if (IsManaTreeEmpty())
            return;

        ManaSpot spot = GetRandomFullSpot();
        Transform manaBallToRemove = spot.RemoveManaBall();
        // The ball is reparented to the pool group before despawning so it leaves this spot's
        // hierarchy.
        manaBallToRemove.parent = PoolManager.Pools["Misc"].group;
        PoolManager.Pools["Misc"].Despawn(manaBallToRemove);

        // The player's mana falls only when a ball was actually removed, since an empty tree
        // returns early.
        Managers.Player.Mana--;
    }

    // remove many mana
    public void RemoveMana(int count)
    {
        for (int i = 0; i < count; i++)
            RemoveMana();
    }

	/// <summary>
	/// Unlike AddMana and RemoveMana, this leaves the player's mana unchanged. A count above
	/// capacity fills every spot, and the extra null spots are skipped by CreateMana.
	/// </summary>
	public void RestoreAt(int count)
	{
		// delete all mana balls
		foreach (ManaSpot spot in manaSpots)
		{
			if (!spot.Empty)
			{
				Transform manaBallToRemove = spot.RemoveManaBall();
				manaBallToRemove.parent = PoolManager.Pools["Misc"].group;
				PoolManager.Pools["Misc"].Despawn(manaBallToRemove);
			}
		}

		// create new manaBalls
		for (int i = 0; i < count; i++)
			CreateMana(GetRandomEmptySpot());
	}


    // change the collider of the manatree to make it unclickable (current size is so small so the raycast can't hit it)
    public void MakeNonClickable()
    {
        GetComponent<BoxCollider>().size = new Vector3(0.01f, 0.01f, 0.01f);
    }

    // restore normal size to make the manatree clickable
    public void MakeClickable()
    {
        GetComponent<BoxCollider>().size = new Vector3(3.9f, 1.3f, 3.5f);
    }

	private void ItemBought()
	{
		Managers.Mana.RegisterManaTree(this);

		// Registering first lets the second tree make both trees sellable.
		MakeManaTreesSellable(Managers.Mana.GetAllManaTrees().Count >= 2);
	}

	/// <summary>
	/// This only removes the day and night handlers added in Start; the tree is not unregistered
	/// here.
	/// </summary>
	private void ItemBuyingCancelled()
	{
		// dont setting day night again if cancelled
		Managers.Objects.CaveGameManager.NightStarted -= MakeClickable;
		Managers.Objects.CaveGameManager.DayStarted -= MakeNonClickable;
	}

	private void ItemSold()
	{
		// unsubscribe night day events from caveGameManager
		Managers.Mana.UnregisterManaTree(this);
		Managers.Objects.CaveGameManager.NightStarted -= MakeClickable;
		Managers.Objects.CaveGameManager.DayStarted -= MakeNonClickable;

		// The tree is already unregistered, so going from 2 trees to 1 makes the remaining tree
		// unsellable while this one is left as it was.
		MakeManaTreesSellable(Managers.Mana.GetAllManaTrees().Count >= 2);
	}

	private void MakeManaTreesSellable(bool sellable)
	{
		foreach(ManaTree manaTree in Managers.Mana.GetAllManaTrees())
		{
			// Every registered tree needs a SellableItem among its children.
			manaTree.GetComponentInChildren<SellableItem>().Sellable = sellable;
		}
	}
}
