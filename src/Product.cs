/*
 * Tracks one craftable item through four levels, from untouched to gold, paid for with gems taken
 * from the chests. Each click moves as many required gems as the chests hold into the current
 * level's requirements and animates that level's progress bar. When the bar reaches full, the
 * price is recomputed and ProductFinished reports the change in income. The first useful click
 * raises the level itself; later levels come from calls to Upgrade. RefreshLvl is where
 * requirements, the visible bar and the price are matched to the level.
 */
using UnityEngine;

public class Product : MonoBehaviour {

	public PRODUCT_TYPE type;

	private PRODUCT_LVL actualLvl;
	public PRODUCT_LVL ActualLvl {
		get { return actualLvl; }
	}
	
	public int priceInit;
	public int priceBronze;
	public int priceSilver;
	public int priceGold;
	
	private int price;
	public int Price {
		get { return price; }
	}

	/// <summary>
	/// Income is a quarter of the price, rounded: a price of 100 gives 25.
	/// </summary>
	private static readonly float INCOME_MULTIPLIER = 0.25f;
	public int Income {
		get { return Mathf.RoundToInt(this.Price*INCOME_MULTIPLIER); }
	}
	
	private JeweleryPlace place;
	public JeweleryPlace Place {
		get { return this.place; }
		set { this.place = value; }
	}

	public ProductRequirements requirements;
	/// <summary>
	/// Requirements of the level being filled; at LVL_0 this is already lvl1, so the first payments
	/// count toward bronze.
	/// </summary>
	private ProductRequirements.LvlRequirements actualRequirements;

	public SpriteRoot initSprite;
	
	public ProgressBarFiller bronzeProgress;
	public ProgressBarFiller silverProgress;
	public ProgressBarFiller goldProgress;
	/// <summary>
	/// The bar whose completion is listened to; null at LVL_0.
	/// </summary>
	private ProgressBarFiller actualProgressBar;

	/// <summary>
	/// Set once Start has captured the requirement counts, which Reset relies on.
	/// </summary>
	private bool initialized;

	#region Upgrade event mechanism stuff
	public delegate void ProductHandler(Product product, PRODUCT_LVL lvl);
	public event ProductHandler ProductUpgraded;
	public event ProductHandler ProductModified;
	public delegate void ProductFinishedHandler(Product product, PRODUCT_LVL lvl, int oldIncome, int newIncome);
	public event ProductFinishedHandler ProductFinished;
	private void TriggerProductUpgraded() {
		if (ProductUpgraded != null) {
			ProductUpgraded(this, actualLvl);
		}
	}
	private void TriggerProductFinished(int oldIncome, int newIncome) {
		if (ProductFinished != null) {
			ProductFinished(this, actualLvl, oldIncome, newIncome);
		}
	}
	private void TriggerProductModified() {
		if (ProductModified != null) {
			ProductModified(this, actualLvl);
		}
	}
	#endregion

	public ProductRequirements.LvlRequirements ActualRequirements {
		get { return this.actualRequirements; }
	}

	private void Start() {
		requirements.Init();
		
		actualLvl = PRODUCT_LVL.LVL_0;
		RefreshLvl();
		
		initialized = true;
	}
	
	/// <summary>
	/// Each branch unsubscribes the previous bar before subscribing the new one, so a bar never
	/// carries two handlers and a hidden bar stops reporting. The price stays at the previous tier
	/// until the level's progress is exactly 1: at LVL_2 with progress 0.6 the price is
	/// priceBronze, and at 1 it is priceSilver.
	/// </summary>
	private void RefreshLvl() {
		if (this.actualLvl == PRODUCT_LVL.LVL_0) {
			actualRequirements = requirements.lvl1;
			
			if (actualProgressBar != null) { // release old actualProgressBar if any
				actualProgressBar.ProgressChangeFinished -= ProgressChangeFinished;
			}
			actualProgressBar = null;
			
			initSprite.gameObject.SetActiveRecursively(true);
			bronzeProgress.gameObject.SetActiveRecursively(false);
			silverProgress.gameObject.SetActiveRecursively(false);
			goldProgress.gameObject.SetActiveRecursively(false);

			this.price = priceInit;
		} else if (actualLvl == PRODUCT_LVL.LVL_1) {
			actualRequirements = requirements.lvl1;
			
			if (actualProgressBar != null) { // release old actualProgressBar if any
				actualProgressBar.ProgressChangeFinished -= ProgressChangeFinished;
			}
			actualProgressBar = bronzeProgress;
			actualProgressBar.ProgressChangeFinished += ProgressChangeFinished;
			actualProgressBar.SetValueGradually(ActualRequirements.GetProgress());
			
			initSprite.gameObject.SetActiveRecursively(false);
			bronzeProgress.gameObject.SetActiveRecursively(true);
			silverProgress.gameObject.SetActiveRecursively(false);
			goldProgress.gameObject.SetActiveRecursively(false);

			this.price = ActualRequirements.GetProgress() == 1 ? this.priceBronze : this.priceInit;
		} else if (actualLvl == PRODUCT_LVL.LVL_2) {
			actualRequirements = requirements.lvl2;
			
			if (actualProgressBar != null) { // release old actualProgressBar if any
				actualProgressBar.ProgressChangeFinished -= ProgressChangeFinished;
			}
			actualProgressBar = silverProgress;
			actualProgressBar.ProgressChangeFinished += ProgressChangeFinished;
			actualProgressBar.SetValueGradually(ActualRequirements.GetProgress());
			
			initSprite.gameObject.SetActiveRecursively(false);
			bronzeProgress.gameObject.SetActiveRecursively(false);
			silverProgress.gameObject.SetActiveRecursively(true);
			goldProgress.gameObject.SetActiveRecursively(false);

			this.price = ActualRequirements.GetProgress() == 1 ? this.priceSilver : this.priceBronze;
		} else if (actualLvl == PRODUCT_LVL.LVL_3) {
			actualRequirements = requirements.lvl3;
			
			if (actualProgressBar != null) { // release old actualProgressBar if any
				actualProgressBar.ProgressChangeFinished -= ProgressChangeFinished;
			}
			actualProgressBar = goldProgress;
			actualProgressBar.ProgressChangeFinished += ProgressChangeFinished;
			actualProgressBar.SetValueGradually(ActualRequirements.GetProgress());
			
			initSprite.gameObject.SetActiveRecursively(false);
			bronzeProgress.gameObject.SetActiveRecursively(false);
			silverProgress.gameObject.SetActiveRecursively(false);
			goldProgress.gameObject.SetActiveRecursively(true);

			this.price = ActualRequirements.GetProgress() == 1 ? this.priceGold : this.priceSilver;
		}
	}
	
	/// <summary>
	/// At LVL_3 the level stays the same, but the view is refreshed and the event still fires.
	/// </summary>
	public void Upgrade() {
		if (actualLvl == PRODUCT_LVL.LVL_0) {
			actualLvl = PRODUCT_LVL.LVL_1;
			RefreshLvl();
			TriggerProductUpgraded();
		} else if (actualLvl == PRODUCT_LVL.LVL_1) {
			actualLvl = PRODUCT_LVL.LVL_2;
			RefreshLvl();
			TriggerProductUpgraded();
		} else if (actualLvl == PRODUCT_LVL.LVL_2) {
			actualLvl = PRODUCT_LVL.LVL_3;
			RefreshLvl();
			TriggerProductUpgraded();
		} else if (actualLvl == PRODUCT_LVL.LVL_3) {
			RefreshLvl();
			TriggerProductUpgraded();
		}
	}

	public bool IsUntouched() {
		return actualLvl == PRODUCT_LVL.LVL_0;
	}

	public void OnClick() {
		
		// Returning early keeps a click with nothing to pay from upgrading an untouched product or
		// firing ProductModified.
		if (NoGemToFill()) {
			return;
		}
		
		// Lifting the product to LVL_1 here makes the bronze bar active before any progress is
		// shown.
		if (actualLvl == PRODUCT_LVL.LVL_0) {
			Upgrade();
		}
		
		for (int i = 0; i < ActualRequirements.gems.Length; i++) {
			GEM_TYPE gemType = ActualRequirements.gems[i];
			int gemCountRequired = ActualRequirements.counts[i];
			int gemCountInChests = Managers.Objects.ChestManager.GetNumberOfAllGemsOfType(gemType);
			// Pays what the chests allow: 5 required and 3 held removes 3 and leaves 2 required.
			int amountToRemove = Mathf.Min(gemCountRequired, gemCountInChests);
			Managers.Objects.ChestManager.RemoveGems(gemType, amountToRemove);
			ActualRequirements.counts[i] -= amountToRemove;
		}
		
		actualProgressBar.SetValueGradually(ActualRequirements.GetProgress());
		TriggerProductModified();
	}
	
	/// <summary>
	/// True only when, for every gem type, either none is still required or the chests hold none.
	/// </summary>
	private bool NoGemToFill () {
		
		int sumAmountToRemove = 0;
		for (int i = 0; i < ActualRequirements.gems.Length; i ++) {
			GEM_TYPE gemType = ActualRequirements.gems[i];
			int gemCountRequired = ActualRequirements.counts[i];
			int gemCountInChests = Managers.Objects.ChestManager.GetNumberOfAllGemsOfType(gemType);
			int amountToRemove = Mathf.Min(gemCountRequired, gemCountInChests);
			sumAmountToRemove += amountToRemove;
		}
		
		return sumAmountToRemove == 0;		
	}
	
	/// <summary>
	/// Called by the active bar when its animation ends, and only a full bar matters. RefreshLvl
	/// reads the new price, so the income before and after can be compared.
	/// </summary>
	private void ProgressChangeFinished(float startValue, float endValue) {
		if (endValue == 1) {
			int oldIncome = this.Income;
			RefreshLvl();
			int newIncome = this.Income;
			TriggerProductFinished(oldIncome, newIncome);
		}
	}

	/// <summary>
	/// Restores the counts captured by Init, returns to LVL_0 and empties every bar at once instead
	/// of animating.
	/// </summary>
	private void Reset() {
		requirements.Reset();
		actualLvl = PRODUCT_LVL.LVL_0;
		RefreshLvl();
		
		bronzeProgress.SetValueInstantly(0f);
		silverProgress.SetValueInstantly(0f);
		goldProgress.SetValueInstantly(0f);
	}
	
	/// <summary>
	/// Runs on spawn; before Start has run there is nothing to reset and no captured counts to
	/// restore.
	/// </summary>
	public void OnSpawned () {
		if (initialized) {
			Reset();
		}
	}

	/// <summary>
	/// Turns every child button on or off together.
	/// </summary>
	public void Enable(bool enabled) {
		foreach (UIButton button in this.transform.GetComponentsInChildren<UIButton>()) {
			button.controlIsEnabled = enabled;
		}
	}
}
