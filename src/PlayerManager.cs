/*
 * PlayerManager holds the player's currencies, the unlock flags for dragons, products and spells,
 * the shop upgrade flags and the cave population limits. Each value is exposed as a property whose
 * setter either raises a C# event for listeners or asks Managers.Gui to refresh a tab. Money and
 * mana live in fields on this component, while essences and every shop upgrade flag are read from
 * and written to SaveDataContainer.Instance. Restore re-runs the setters so that subscribers
 * receive the current values. The population checks add up counts from other managers and compare
 * them with a cap that is clamped to the maximum set by the two cave upgrades.
 */
using System;
using UnityEngine;

public class PlayerManager : MonoBehaviour {

	/// <summary>
	/// Starting balance is 10. Writing this public field directly skips MoneyChanged, so code that
	/// wants listeners updated must assign through Money.
	/// </summary>
	public int money = 10;
	/// <summary>
	/// As with money, assigning this field directly bypasses ManaChanged; use the Mana property.
	/// </summary>
	public int mana = 0; // Currency for spells
	
	/** ARTIFACTS LIMITS */
	public PRODUCT_LVL maxArtifactLevel = PRODUCT_LVL.LVL_1;
	/// <summary>
	/// AvailableArtifacts and AddAvailableArtifact copy the first numberOfAvailableArtifacts
	/// entries of this array, so it must be at least that long or Array.Copy throws
	/// ArgumentException.
	/// </summary>
	public PRODUCT_TYPE[] possibleArtifacts;	// All product types in correct order for easy add of products
	/// <summary>
	/// Cached prefix of possibleArtifacts; null means the AvailableArtifacts getter rebuilds it on
	/// next read and raises AvailableArtifactsChanged.
	/// </summary>
	private PRODUCT_TYPE[] availableArtifacts;	// Have to be restored before save (currently no events)
	/// <summary>
	/// Length of the prefix taken from possibleArtifacts. With 1 and five possible artifacts, two
	/// calls to AddAvailableArtifact make it 3, and the available array then holds the first three
	/// entries.
	/// </summary>
	public int numberOfAvailableArtifacts = 1;	// Number of first n artifacts on which player have to click to add them on altar
	
	/** ENABLING OF PRODUCTS AND DRAGONS */
	private bool dragon1Enabled = true;
	/// <summary>
	/// Only dragon 1 starts enabled; the other dragon, product and spell flags default to false.
	/// </summary>
	private bool dragon2Enabled;
	private bool dragon3Enabled;
	
	private bool trollEnabled;
	private bool gremlinEnabled;
	private bool gnomeEnabled;
	private bool frogEnabled;
	private bool whispEnabled;
	
	private bool foodRackEnabled;
	private bool manaTreeEnabled;
	private bool chestEnabled;
	private bool chefEnabled;
	
	/** ENABLING AND LEVELING OF SPELLS */
	private bool spellMamaCursorEnabled;
	private bool spellFreezeTimeEnabled;
	private bool spellPartyTimeEnabled;
	
	/** POPULATION LIMITS */
	private int editCavePopulation; // Used when in edit mode to overcome limits
		/// <summary>
		/// The three maximum-population tiers read by CurrentMaxPopulation: 20 with no cave
		/// upgrade, 23 after upgrade A, 26 after upgrade B.
		/// </summary>
		public int maxPopulation = 20;
		public int maxPopulationUpgA = 23;
		public int maxPopulationUpgB = 26;
		/// <summary>
		/// Starts at 3. Only the CavePopulationCap setter clamps to 0..CurrentMaxPopulation; this
		/// initializer and Inspector edits are not clamped.
		/// </summary>
		private int cavePopulationCap = 3; //Can not exceed current max population
	
	
	/** SHOP ENABLING */
	private bool shopEnabled = false;

	/// <summary>
	/// Assigning each currency to itself runs its setter, so MoneyChanged, ManaChanged and
	/// EssencesChanged fire with old and new both equal to the current value and listeners receive
	/// it without any real change.
	/// </summary>
	public void Restore() {
		Money = Money;
		Mana = Mana;
		Essences = Essences;

        // Clearing the cache first is what makes the following getter rebuild the array and raise
        // AvailableArtifactsChanged; with a cached array the getter would return it silently.
        availableArtifacts = null;
		availableArtifacts = AvailableArtifacts; // Call event regarding change of products
	}

	#region MONEY/ESSENCES/MANA

	/// <summary>
	/// Raised on every assignment to Money, even when the value is unchanged. No bounds are
	/// applied, so a negative value is passed through as given.
	/// </summary>
	public event MoneyChangedHandler MoneyChanged;
	public delegate void MoneyChangedHandler(int oldValue, int newValue);
    public int Money {
        get { return money; }
        set {
            int previousValue = money;
            money = value;
            // Invoke event on Money change
            if (MoneyChanged != null)
            {
                MoneyChanged(previousValue, money);
            }
        }
    }

	public event EssencesChangedHandler EssencesChanged;
	public delegate void EssencesChangedHandler(int oldValue, int newValue);
	/// <summary>
	/// No backing field here: the value is kept in SaveDataContainer.Instance.essences, so any code
	/// writing that field directly changes Essences without raising EssencesChanged.
	/// </summary>
	public int Essences {
		get {
			return SaveDataContainer.Instance.essences;
		}
		set {
            int previousValue = SaveDataContainer.Instance.essences;
			SaveDataContainer.Instance.essences = value;
            // Invoke event on Essences change
            if (EssencesChanged != null)
            {
                EssencesChanged(previousValue, SaveDataContainer.Instance.essences);
            }
		}
	}

	public event ManaChangedHandler ManaChanged;
	public delegate void ManaChangedHandler(int oldValue, int newValue);
	public int Mana {
		get { return mana; }
		set {
            int previousValue = mana;
            mana = value;
            // Invoke event on Mana change
            if (ManaChanged != null)
            {
                ManaChanged(previousValue, mana);
            }
		}
	}
	#endregion
	#region ARTIFACTS
	public event MaxArtifactLevelHandler MaxArtifactLevelChanged;
	public delegate void MaxArtifactLevelHandler(PRODUCT_LVL maxLvl);
	/// <summary>
	/// The setter raises MaxArtifactLevelChanged on every assignment, passing only the new level;
	/// writing maxArtifactLevel directly skips the event.
	/// </summary>
	public PRODUCT_LVL MaxArtifactLevel {
		get {
			return maxArtifactLevel;
		}
		set {
			maxArtifactLevel = value;
            // Invoke event on max product level change
            if (MaxArtifactLevelChanged != null)
            {
                MaxArtifactLevelChanged(value);
            }
		}
	}
	public event AvailableArtifactsHandler AvailableArtifactsChanged;
	public delegate void AvailableArtifactsHandler();
	/// <summary>
	/// Raises the count by one, then builds a fresh array of that many leading possibleArtifacts
	/// entries and swaps it in. Callers still holding the old array keep its previous contents.
	/// Array.Copy throws if the new count exceeds possibleArtifacts.Length.
	/// </summary>
	public void AddAvailableArtifact() {
		numberOfAvailableArtifacts += 1;
		PRODUCT_TYPE[] newAvailable = new PRODUCT_TYPE[numberOfAvailableArtifacts];
		Array.Copy(possibleArtifacts, newAvailable, numberOfAvailableArtifacts);
		availableArtifacts = newAvailable;
    	// Invoke event
    	if (AvailableArtifactsChanged != null)
    	{
    	    AvailableArtifactsChanged();
    	}
	}
	/// <summary>
	/// Lazy getter: the first read while the cache is null builds the prefix and raises
	/// AvailableArtifactsChanged; later reads return the same array instance with no event.
	/// </summary>
	public PRODUCT_TYPE[] AvailableArtifacts {
		get {
			if (availableArtifacts == null) {
				availableArtifacts = new PRODUCT_TYPE[numberOfAvailableArtifacts];
				Array.Copy(possibleArtifacts, availableArtifacts, numberOfAvailableArtifacts);
                // Invoke event on start available
                if (AvailableArtifactsChanged != null)
                {
                    AvailableArtifactsChanged();
                }
			}
			return availableArtifacts;
		}
	}
	#endregion ARTIFACTS
	
	#region SHOP UPGRADES
	 /// <summary>
	 /// One event per shop upgrade flag. Each is raised only when its flag goes from false to true.
	 /// </summary>
	 public event ShopUpgradeHandler Chest2Upgraded;
	 public event ShopUpgradeHandler Chest3Upgraded;
	 public event ShopUpgradeHandler Chef2Upgraded;
	 public event ShopUpgradeHandler Chef3Upgraded;
	 public event ShopUpgradeHandler Food2Upgraded;
	 public event ShopUpgradeHandler Food3Upgraded;
	 public event ShopUpgradeHandler Gnome2Upgraded;
	 public event ShopUpgradeHandler Gnome3Upgraded;
	 public event ShopUpgradeHandler Gremlin2Upgraded;
	 public event ShopUpgradeHandler Gremlin3Upgraded;
	 public event ShopUpgradeHandler Troll2Upgraded;
	 public event ShopUpgradeHandler Troll3Upgraded;
	 public event ShopUpgradeHandler Frog2Upgraded;
	 public event ShopUpgradeHandler Frog3Upgraded;
	 public event ShopUpgradeHandler Whisp2Upgraded;
	 public event ShopUpgradeHandler Whisp3Upgraded;
	 public event ShopUpgradeHandler FoodRack2Upgraded;
	 public event ShopUpgradeHandler FoodRack3Upgraded;
	 public event ShopUpgradeHandler FreezeTime2Upgraded;
	 public event ShopUpgradeHandler FreezeTime3Upgraded;
	 public event ShopUpgradeHandler MamaCursor2Upgraded;
	 public event ShopUpgradeHandler PartyTime2Upgraded;
	 public event ShopUpgradeHandler PartyTime3Upgraded;
	 public event ShopUpgradeHandler CavePopulationAUpgraded;
	 public event ShopUpgradeHandler CavePopulationBUpgraded;
	 public delegate void ShopUpgradeHandler();

     /// <summary>
     /// Every upgrade property below follows this pattern: remember the stored flag, write the new
     /// value into SaveDataContainer.Instance, and raise the matching event only on a false-to-true
     /// change. Setting false, or setting true twice, raises nothing; e.g. false→true fires
     /// Chest2Upgraded once and a second true is silent.
     /// </summary>
     public bool Chest2Upgrade
     {
         get { return SaveDataContainer.Instance.chest2Upgrade; }
         set
         {
             var old = SaveDataContainer.Instance.chest2Upgrade;
             SaveDataContainer.Instance.chest2Upgrade = value;
             if (SaveDataContainer.Instance.chest2Upgrade && !old)
             {
                 if (Chest2Upgraded != null) Chest2Upgraded();
             }
         }
     }
     public bool Chest3Upgrade
     {
         get { return SaveDataContainer.Instance.chest3Upgrade; }
         set
         {
             var old = SaveDataContainer.Instance.chest3Upgrade;
             SaveDataContainer.Instance.chest3Upgrade = value;
             if (SaveDataContainer.Instance.chest3Upgrade && !old)
             {
                 if (Chest3Upgraded != null) Chest3Upgraded();
             }
         }
     }
     public bool Chef2Upgrade
     {
         get { return SaveDataContainer.Instance.chef2Upgrade; }
         set
         {
             var old = SaveDataContainer.Instance.chef2Upgrade;
             SaveDataContainer.Instance.chef2Upgrade = value;
             if (SaveDataContainer.Instance.chef2Upgrade && !old)
             {
                 if (Chef2Upgraded != null) Chef2Upgraded();
             }
         }
     }
     public bool Chef3Upgrade
     {
         get { return SaveDataContainer.Instance.chef3Upgrade; }
         set
         {
             var old = SaveDataContainer.Instance.chef3Upgrade;
             SaveDataContainer.Instance.chef3Upgrade = value;
             if (SaveDataContainer.Instance.chef3Upgrade && !old)
             {
                 if (Chef3Upgraded != null) Chef3Upgraded();
             }
         }
     }
     public bool Food2Upgrade
     {
         get { return SaveDataContainer.Instance.food2Upgrade; }
         set
         {
             var old = SaveDataContainer.Instance.food2Upgrade;
             SaveDataContainer.Instance.food2Upgrade = value;
             if (SaveDataContainer.Instance.food2Upgrade && !old)
             {
                 if (Food2Upgraded != null) Food2Upgraded();
             }
         }
     }
     public bool Food3Upgrade
     {
         get { return SaveDataContainer.Instance.food3Upgrade; }
         set
         {
             var old = SaveDataContainer.Instance.food3Upgrade;
             SaveDataContainer.Instance.food3Upgrade = value;
             if (SaveDataContainer.Instance.food3Upgrade && !old)
             {
                 if (Food3Upgraded != null) Food3Upgraded();
             }
         }
     }
     public bool Gnome2Upgrade
     {
         get { return SaveDataContainer.Instance.gnome2Upgrade; }
         set
         {
             var old = SaveDataContainer.Instance.gnome2Upgrade;
             SaveDataContainer.Instance.gnome2Upgrade = value;
             if (SaveDataContainer.Instance.gnome2Upgrade && !old)
             {
                 if (Gnome2Upgraded != null) Gnome2Upgraded();
             }
         }
     }
     public bool Gnome3Upgrade
     {
         get { return SaveDataContainer.Instance.gnome3Upgrade; }
         set
         {
             var old = SaveDataContainer.Instance.gnome3Upgrade;
             SaveDataContainer.Instance.gnome3Upgrade = value;
             if (SaveDataContainer.Instance.gnome3Upgrade && !old)
             {
                 if (Gnome3Upgraded != null) Gnome3Upgraded();
             }
         }
     }
     public bool Gremlin2Upgrade
     {
         get { return SaveDataContainer.Instance.gremlin2Upgrade; }
         set
         {
             var old = SaveDataContainer.Instance.gremlin2Upgrade;
             SaveDataContainer.Instance.gremlin2Upgrade = value;
             if (SaveDataContainer.Instance.gremlin2Upgrade && !old)
             {
                 if (Gremlin2Upgraded != null) Gremlin2Upgraded();
             }
         }
     }
     public bool Gremlin3Upgrade
     {
         get { return SaveDataContainer.Instance.gremlin3Upgrade; }
         set
         {
             var old = SaveDataContainer.Instance.gremlin3Upgrade;
             SaveDataContainer.Instance.gremlin3Upgrade = value;
             if (SaveDataContainer.Instance.gremlin3Upgrade && !old)
             {
                 if (Gremlin3Upgraded != null) Gremlin3Upgraded();
             }
         }
     }
     public bool Troll2Upgrade
     {
         get { return SaveDataContainer.Instance.troll2Upgrade; }
         set
         {
             var old = SaveDataContainer.Instance.troll2Upgrade;
             SaveDataContainer.Instance.troll2Upgrade = value;
             if (SaveDataContainer.Instance.troll2Upgrade && !old)
             {
                 if (Troll2Upgraded != null) Troll2Upgraded();
             }
         }
     }
     public bool Troll3Upgrade
     {
         get { return SaveDataContainer.Instance.troll3Upgrade; }
         set
         {
             var old = SaveDataContainer.Instance.troll3Upgrade;
             SaveDataContainer.Instance.troll3Upgrade = value;
             if (SaveDataContainer.Instance.troll3Upgrade && !old)
             {
                 if (Troll3Upgraded != null) Troll3Upgraded();
             }
         }
     }
     public bool Frog2Upgrade
     {
         get { return SaveDataContainer.Instance.frog2Upgrade; }
         set
         {
             var old = SaveDataContainer.Instance.frog2Upgrade;
             SaveDataContainer.Instance.frog2Upgrade = value;
             if (SaveDataContainer.Instance.frog2Upgrade && !old)
             {
                 if (Frog2Upgraded != null) Frog2Upgraded();
             }
         }
     }
     public bool Frog3Upgrade
     {
         get { return SaveDataContainer.Instance.frog3Upgrade; }
         set
         {
             var old = SaveDataContainer.Instance.frog3Upgrade;
             SaveDataContainer.Instance.frog3Upgrade = value;
             if (SaveDataContainer.Instance.frog3Upgrade && !old)
             {
                 if (Frog3Upgraded != null) Frog3Upgraded();
             }
         }
     }
     public bool Whisp2Upgrade
     {
         get { return SaveDataContainer.Instance.whisp2Upgrade; }
         set
         {
             var old = SaveDataContainer.Instance.whisp2Upgrade;
             SaveDataContainer.Instance.whisp2Upgrade = value;
             if (SaveDataContainer.Instance.whisp2Upgrade && !old)
             {
                 if (Whisp2Upgraded != null) Whisp2Upgraded();
             }
         }
     }
     public bool Whisp3Upgrade
     {
         get { return SaveDataContainer.Instance.whisp3Upgrade; }
         set
         {
             var old = SaveDataContainer.Instance.whisp3Upgrade;
             SaveDataContainer.Instance.whisp3Upgrade = value;
             if (SaveDataContainer.Instance.whisp3Upgrade && !old)
             {
                 if (Whisp3Upgraded != null) Whisp3Upgraded();
             }
         }
     }
     public bool FoodRack2Upgrade
     {
         get { return SaveDataContainer.Instance.foodRack2Upgrade; }
         set
         {
             var old = SaveDataContainer.Instance.foodRack2Upgrade;
             SaveDataContainer.Instance.foodRack2Upgrade = value;
             if (SaveDataContainer.Instance.foodRack2Upgrade && !old)
             {
                 if (FoodRack2Upgraded != null) FoodRack2Upgraded();
             }
         }
     }
     public bool FoodRack3Upgrade
     {
         get { return SaveDataContainer.Instance.foodRack3Upgrade; }
         set
         {
             var old = SaveDataContainer.Instance.foodRack3Upgrade;
             SaveDataContainer.Instance.foodRack3Upgrade = value;
             if (SaveDataContainer.Instance.foodRack3Upgrade && !old)
             {
                 if (FoodRack3Upgraded != null) FoodRack3Upgraded();
             }
         }
     }
     public bool FreezeTime2Upgrade
     {
         get { return SaveDataContainer.Instance.freezeTime2Upgrade; }
         set
         {
             var old = SaveDataContainer.Instance.freezeTime2Upgrade;
             SaveDataContainer.Instance.freezeTime2Upgrade = value;
             if (SaveDataContainer.Instance.freezeTime2Upgrade && !old)
             {
                 if (FreezeTime2Upgraded != null) FreezeTime2Upgraded();
             }
         }
     }
     public bool FreezeTime3Upgrade
     {
         get { return SaveDataContainer.Instance.freezeTime3Upgrade; }
         set
         {
             var old = SaveDataContainer.Instance.freezeTime3Upgrade;
             SaveDataContainer.Instance.freezeTime3Upgrade = value;
             if (SaveDataContainer.Instance.freezeTime3Upgrade && !old)
             {
                 if (FreezeTime3Upgraded != null) FreezeTime3Upgraded();
             }
         }
     }
     /// <summary>
     /// MamaCursor has only a level-2 upgrade property and event; there is no level-3 counterpart.
     /// </summary>
     public bool MamaCursor2Upgrade
     {
         get { return SaveDataContainer.Instance.mamaCursor2Upgrade; }
         set
         {
             var old = SaveDataContainer.Instance.mamaCursor2Upgrade;
             SaveDataContainer.Instance.mamaCursor2Upgrade = value;
             if (SaveDataContainer.Instance.mamaCursor2Upgrade && !old)
             {
                 if (MamaCursor2Upgraded != null) MamaCursor2Upgraded();
             }
         }
     }
     public bool PartyTime2Upgrade
     {
         get { return SaveDataContainer.Instance.partyTime2Upgrade; }
         set
         {
             var old = SaveDataContainer.Instance.partyTime2Upgrade;
             SaveDataContainer.Instance.partyTime2Upgrade = value;
             if (SaveDataContainer.Instance.partyTime2Upgrade && !old)
             {
                 if (PartyTime2Upgraded != null) PartyTime2Upgraded();
             }
         }
     }
     public bool PartyTime3Upgrade
     {
         get { return SaveDataContainer.Instance.partyTime3Upgrade; }
         set
         {
             var old = SaveDataContainer.Instance.partyTime3Upgrade;
             SaveDataContainer.Instance.partyTime3Upgrade = value;
             if (SaveDataContainer.Instance.partyTime3Upgrade && !old)
             {
                 if (PartyTime3Upgraded != null) PartyTime3Upgraded();
             }
         }
     }
     /// <summary>
     /// Read by CurrentMaxPopulation. Setting it raises CavePopulationAUpgraded but does not
     /// re-clamp cavePopulationCap.
     /// </summary>
     public bool CavePopulationAUpgrade
     {
         get { return SaveDataContainer.Instance.cavePopulationAUpgrade; }
         set
         {
             var old = SaveDataContainer.Instance.cavePopulationAUpgrade;
             SaveDataContainer.Instance.cavePopulationAUpgrade = value;
             if (SaveDataContainer.Instance.cavePopulationAUpgrade && !old)
             {
                 if (CavePopulationAUpgraded != null) CavePopulationAUpgraded();
             }
         }
     }
     /// <summary>
     /// Takes precedence over upgrade A in CurrentMaxPopulation.
     /// </summary>
     public bool CavePopulationBUpgrade
     {
         get { return SaveDataContainer.Instance.cavePopulationBUpgrade; }
         set
         {
             var old = SaveDataContainer.Instance.cavePopulationBUpgrade;
             SaveDataContainer.Instance.cavePopulationBUpgrade = value;
             if (SaveDataContainer.Instance.cavePopulationBUpgrade && !old)
             {
                 if (CavePopulationBUpgraded != null) CavePopulationBUpgraded();
             }
         }
     }
	#endregion SHOP UPGRADES

	#region DRAGONS

	/// <summary>
	/// Dragon setters store the flag and refresh GUI tab 1 on every assignment, even an unchanged
	/// one; no event is raised.
	/// </summary>
	public bool Dragon1Enabled {
		get { return dragon1Enabled; }
		set { dragon1Enabled = value; Managers.Gui.RefreshTab1(); }
	}

	public bool Dragon2Enabled {
		get { return dragon2Enabled; }
		set { dragon2Enabled = value; Managers.Gui.RefreshTab1(); }
	}

	public bool Dragon3Enabled {
		get { return dragon3Enabled; }
		set { dragon3Enabled = value; Managers.Gui.RefreshTab1(); }
	}

	/// <summary>
	/// Maps the chapter order to one of the three flags; any other enum value returns false.
	/// </summary>
	public bool IsDragonEnabled(CHAPTER_DRAGON_ORDER order) {
		switch(order) {
		case CHAPTER_DRAGON_ORDER.FIRST:
			return Dragon1Enabled;
		case CHAPTER_DRAGON_ORDER.SECOND:
			return Dragon2Enabled;
		case CHAPTER_DRAGON_ORDER.THIRD:
			return Dragon3Enabled;
		}
		return false;
	}

	/// <summary>
	/// Goes through the properties so the tab-1 refresh happens; an order outside the three cases
	/// changes nothing.
	/// </summary>
	public void SetEnabledDragon(CHAPTER_DRAGON_ORDER order, bool enabled) {
		switch(order) {
		case CHAPTER_DRAGON_ORDER.FIRST:
			Dragon1Enabled = enabled;
			break;
		case CHAPTER_DRAGON_ORDER.SECOND:
			Dragon2Enabled = enabled;
			break;
		case CHAPTER_DRAGON_ORDER.THIRD:
			Dragon3Enabled = enabled;
			break;
		}
	}
	#endregion
	#region PRODUCTS
	
	/// <summary>
	/// These five flags each refresh GUI tab 3 on every assignment.
	/// </summary>
	public bool TrollEnabled {
		get { return trollEnabled; }
		set {trollEnabled = value; Managers.Gui.RefreshTab3(); }
	}
	public bool GremlinEnabled {
		get { return gremlinEnabled; }
		set {gremlinEnabled = value; Managers.Gui.RefreshTab3(); }
	}
	public bool GnomeEnabled {
		get { return gnomeEnabled; }
		set { gnomeEnabled = value; Managers.Gui.RefreshTab3(); }
	}
	public bool FrogEnabled {
		get { return frogEnabled; }
		set { frogEnabled = value; Managers.Gui.RefreshTab3(); }
	}
	public bool WhispEnabled {
		get { return whispEnabled; }
		set { whispEnabled = value; Managers.Gui.RefreshTab3(); }
	}

	/// <summary>
	/// These four flags each refresh GUI tab 2 instead of tab 3.
	/// </summary>
	public bool FoodRackEnabled {
		get { return foodRackEnabled; }
		set { foodRackEnabled = value; Managers.Gui.RefreshTab2(); }
	}

	public bool ManaTreeEnabled {
		get { return manaTreeEnabled; }
		set { manaTreeEnabled = value; Managers.Gui.RefreshTab2(); }
	}
	
	public bool ChestEnabled {
		get { return chestEnabled; }
		set { chestEnabled = value; Managers.Gui.RefreshTab2(); }
	}
	
	public bool ChefEnabled {
		get { return chefEnabled; }
		set { chefEnabled = value; Managers.Gui.RefreshTab2(); }
	}
	#endregion PRODUCTS
	#region SPELLS
	
	// enabling
	private void TriggerSpellEnabled(Wizard.SPELLS spell, bool enabled) {
		// Fire event on spell enabled
		if(SpellEnabledEvent != null) {
			SpellEnabledEvent(spell, enabled);
		}
	}
	
	/// <summary>
	/// Spell setters store the flag, refresh the spell bar, then raise SpellEnabledEvent with the
	/// matching Wizard.SPELLS value, on every assignment including disabling or an unchanged value.
	/// </summary>
	public bool SpellMamaCursorEnabled {
		get { return spellMamaCursorEnabled; }
		set {
			spellMamaCursorEnabled = value;
			Managers.Gui.RefreshSpellBar();
			TriggerSpellEnabled(Wizard.SPELLS.MAMA_CURSOR, value);
		}
	}

	public bool SpellFreezeTimeEnabled {
		get { return spellFreezeTimeEnabled; }
		set {
			spellFreezeTimeEnabled = value;
			Managers.Gui.RefreshSpellBar();
			// The FreezeTime property reports the FROZEN_TIME spell value.
			TriggerSpellEnabled(Wizard.SPELLS.FROZEN_TIME, value);
		}
	}

	public bool SpellPartyTimeEnabled {
		get { return spellPartyTimeEnabled; }
		set {
			spellPartyTimeEnabled = value;
			Managers.Gui.RefreshSpellBar();
			TriggerSpellEnabled(Wizard.SPELLS.PARTY_TIME, value);
		}
	}
	
	public event SpellEnabledHandler SpellEnabledEvent;
	public delegate void SpellEnabledHandler(Wizard.SPELLS spell, bool enabled);
	
	/// <summary>
	/// Any spell outside the three handled cases reports false.
	/// </summary>
	public bool IsSpellEnabled(Wizard.SPELLS spell) {
		switch(spell) {
		case Wizard.SPELLS.MAMA_CURSOR:
			return SpellMamaCursorEnabled;
		case Wizard.SPELLS.FROZEN_TIME:
			return SpellFreezeTimeEnabled;
		case Wizard.SPELLS.PARTY_TIME:
			return SpellPartyTimeEnabled;
		}
		return false;
	}
	
	/// <summary>
	/// Routes through the properties so both the spell bar refresh and SpellEnabledEvent happen;
	/// unhandled spells are ignored.
	/// </summary>
	public void SetSpellEnabled(Wizard.SPELLS spell, bool enabled) {
		switch(spell) {
		case Wizard.SPELLS.MAMA_CURSOR:
			SpellMamaCursorEnabled = enabled;
			break;
		case Wizard.SPELLS.FROZEN_TIME:
			SpellFreezeTimeEnabled = enabled;
			break;
		case Wizard.SPELLS.PARTY_TIME:
			SpellPartyTimeEnabled = enabled;
			break;
		}
	}
	#endregion SPELLS
	#region POPULATION
	public event PopulationHandler PopulationChanged;
	public event PopulationHandler PopulationCapChanged;
	
	public delegate void PopulationHandler();
	
	/// <summary>
	/// No setter in this class calls this, so code that changes nests or creatures must call it.
	/// After notifying listeners it copies CavePopulation into the achievements, which in edit mode
	/// is the saved snapshot.
	/// </summary>
	public void TriggerPopulationChanged() {
		if (PopulationChanged != null) PopulationChanged();
		Managers.Objects.Achievements.CavePopulation = CavePopulation;
	}
		
	/// <summary>
	/// Upgrade B wins over A: both set gives 26, only A gives 23, neither gives 20.
	/// </summary>
	public int CurrentMaxPopulation {
		get { 
			if(CavePopulationBUpgrade)
				return maxPopulationUpgB;
			else if(CavePopulationAUpgrade) 
				return maxPopulationUpgA;
			else
				return maxPopulation;
		}
	}
	
	public int CavePopulationCap {
		get { return cavePopulationCap; }
		set {
			int oldValue = cavePopulationCap;
			// With no upgrades, setting 25 stores 20 and setting -1 stores 0. PopulationCapChanged
			// fires only when the stored value actually changes, so setting 25 twice fires at most
			// once.
			cavePopulationCap = Mathf.Clamp(value, 0, CurrentMaxPopulation);
			if (oldValue != cavePopulationCap)
				if (PopulationCapChanged != null) PopulationCapChanged();
		}
	}

	/// <summary>
	/// In edit mode returns the snapshot in editCavePopulation; otherwise counts all nests plus the
	/// population reported by the creature manager.
	/// </summary>
	public int CavePopulation {
		get {
			if(Managers.Objects.EditManager.InEditMode) return editCavePopulation;
			return Managers.Objects.DragonManager.GetAllNests().Length 
				+ Managers.Objects.CreatureManager.PopulationOfAllCreatures();
		}
	}

	public int EditCavePopulation {
		get { return editCavePopulation; }
		set { editCavePopulation = value; }
	}

	/// <summary>
	/// Must run before edit mode starts: inside edit mode CavePopulation returns the snapshot
	/// itself, so the method only logs a warning and keeps the previous value.
	/// </summary>
	public void SaveEditCavePopulation() {
		if (!Managers.Objects.EditManager.InEditMode)
			editCavePopulation = CavePopulation;
		else
			Debug.LogWarning("Saving cave population in EditMode is what we're trying to avoid!!!");
	}

	/// <summary>
	/// True once population reaches the cap, not only above it: cap 3 with 3 population already
	/// counts as maxed.
	/// </summary>
	public bool CavePopulationMaxed {
		get { return CavePopulation >= CavePopulationCap; }
	}
	#endregion POPULATION
	
	public event ShopEnabledHandler ShopEnabledEvent;
	public delegate void ShopEnabledHandler();
	/// <summary>
	/// ShopEnabledEvent fires only on a false-to-true change; disabling the shop or re-enabling it
	/// while already enabled is silent.
	/// </summary>
	public bool ShopEnabled {
		get { return shopEnabled; }
		set {
			bool old = shopEnabled;
			shopEnabled = value;
			// Fire event on shop enabled
			if(!old && shopEnabled && ShopEnabledEvent != null) ShopEnabledEvent();
		}
	}
}
