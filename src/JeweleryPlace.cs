/// <summary>
/// Manages one product slot in the jewelery. It places a product object at productSpot and builds
/// its gem requirement widgets in up to four spots. It also switches the slot's stone, bronze,
/// silver or gold look and star to match the product's level and progress. It listens to the
/// product's finished, upgraded and modified events, swapping requirements for sell and upgrade
/// buttons. It raises its own events when the slot is emptied, filled, sold from, finished or
/// restored. A slot that starts non-operational is deactivated until Restore is called.
/// </summary>
public class JeweleryPlace : UnityEngine.MonoBehaviour {
    public delegate void PlaceHandler(UnityEngine.GameObject product);
    public delegate void JeweleryPlaceHandler(JeweleryPlace place, Product product);
    public delegate void JeweleryPlaceProductFinishedHandler(JeweleryPlace place, Product product, int oldIncome, int newIncome);
    public delegate void JeweleryPlaceRestoryHandler(JeweleryPlace place);

    public event PlaceHandler PlaceEmptied;
    public event PlaceHandler PlaceFilled;
    public event JeweleryPlaceHandler ProductSoldEvent;
    public event JeweleryPlaceProductFinishedHandler ProductFinishedEvent;
    public event JeweleryPlaceRestoryHandler JeweleryPlaceRestoredEvent;

    private PLACE_STYLE style;
    public PLACE_STYLE Style {
        get {
            return style;
        }
        // Refreshes visuals only on an actual change. Setting the same style again does not update
        // the star.
        set {
            PLACE_STYLE oldStyle = style;
            style = value;
            if (oldStyle != style) {
                RefreshStyle();
            }
        }
    }

    private UnityEngine.GameObject product;
    public UnityEngine.GameObject Product {
        get {
            return product;
        }
        set {
            // Old requirement widgets are always removed first, whether the slot is being emptied
            // or refilled.
            ClearRequirements();

            if (value == null) {
                // The old object is kept so PlaceEmptied can report which product left.
                UnityEngine.GameObject oldProduct = product;
                product = null;
                if (ProductScript != null) {
                    productScript.ProductFinished -= ProductFinished;
                    productScript.ProductUpgraded -= ProductUpgraded;
                    productScript.ProductModified -= ProductModified;
                    productScript = null;
                }
                if (PlaceEmptied != null) {
                    PlaceEmptied(oldProduct);
                }
            } else {
                product = value;
                // productScript must be set before the ProductScript calls below, which read it.
                productScript = product.GetComponent<Product>();
                product.transform.position = productSpot.position;
                ProductScript.Place = this;

                // Requirements are built from the product's current level before the event
                // handlers are attached.
                CreateRequirements(ProductScript.ActualRequirements);
                priceText.Text = ""+ProductScript.Price;

                ProductScript.ProductFinished += ProductFinished;
                ProductScript.ProductUpgraded += ProductUpgraded;
                productScript.ProductModified += ProductModified;
                ShowRequirements();

                if (PlaceFilled != null) {
                    PlaceFilled(product);
                }
            }
        }
    }

    private Product productScript;
    public Product ProductScript {
        get {
            return productScript;
        }
    }

    public UnityEngine.GameObject stone;
    public UnityEngine.GameObject bronze;
    public UnityEngine.GameObject silver;
    public UnityEngine.GameObject gold;

    public UnityEngine.GameObject bronzeStar;
    public UnityEngine.GameObject silverStar;
    public UnityEngine.GameObject goldStar;
    
    public UnityEngine.Transform productSpot;
    public UnityEngine.Transform reqSpot1;
    public UnityEngine.Transform reqSpot2;
    public UnityEngine.Transform reqSpot3;
    public UnityEngine.Transform reqSpot4;

    public SpriteText priceText;

    public UnityEngine.GameObject requirements;
    public UnityEngine.GameObject buttons;
    public UnityEngine.GameObject sellButton;
    public UnityEngine.GameObject upgradeButton;

	public JewelerySpriteManager jewelerySpriteManager;

    void Start() {
        if (Operational) {
            RefreshStyle();
        } else {
            gameObject.SetActiveRecursively(false);
        }
    }

    private void RefreshStyle() {
        ShowStyle(Style == PLACE_STYLE.STONE, Style == PLACE_STYLE.BRONZE, Style == PLACE_STYLE.SILVER, Style == PLACE_STYLE.GOLD);
        ShowStar();
    }

    private void ShowStyle(bool showStone, bool showBronze, bool showSilver, bool showGold) {
        stone.SetActiveRecursively(showStone);
        bronze.SetActiveRecursively(showBronze);
        silver.SetActiveRecursively(showSilver);
        gold.SetActiveRecursively(showGold);
    }

    /// <summary>
    /// The stars follow level and completion. LVL_1 at any progress shows bronze. LVL_2 shows
    /// bronze below 100% and silver at 100%. LVL_3 shows silver below 100% and gold at 100%. So at
    /// most one star shows at a time.
    /// </summary>
    private bool IsProductBronzeStarry() {
        if (ProductScript == null) { return false; }
        PRODUCT_LVL lvl = ProductScript.ActualLvl;
        float percent = ProductScript.ActualRequirements.GetProgress();
        return (lvl == PRODUCT_LVL.LVL_1 || (lvl == PRODUCT_LVL.LVL_2 && percent < 1f));
    }
    private bool IsProductSilverStarry() {
        if (ProductScript == null) { return false; }
        PRODUCT_LVL lvl = ProductScript.ActualLvl;
        float percent = ProductScript.ActualRequirements.GetProgress();
        return ((lvl == PRODUCT_LVL.LVL_2 && percent == 1f) || (lvl == PRODUCT_LVL.LVL_3 && percent < 1f));
    }
    private bool IsProductGoldStarry() {
        if (ProductScript == null) { return false; }
        PRODUCT_LVL lvl = ProductScript.ActualLvl;
        float percent = ProductScript.ActualRequirements.GetProgress();
        return (lvl == PRODUCT_LVL.LVL_3 && percent == 1f);
    }

    private void ShowStar() {
        bool showBronze = IsProductBronzeStarry();
        bool showSilver = IsProductSilverStarry();
        bool showGold = IsProductGoldStarry();
		ShowStar(showBronze, showSilver, showGold);
    }

    /// <summary>
    /// Stars are shown only through RefreshStyle, which runs in Start, on Restore, and when Style
    /// changes.
    /// </summary>
    private void ShowStar(bool showBronze, bool showSilver, bool showGold) {
        bronzeStar.SetActiveRecursively(showBronze);
        silverStar.SetActiveRecursively(showSilver);
        goldStar.SetActiveRecursively(showGold);

    }

    public enum PLACE_STYLE {STONE, BRONZE, SILVER, GOLD};

    public bool Empty {
        get {
            return product == null;
        }
    }

    public bool operational = true;
    public bool Operational { get { return operational; } set { operational = value; } }

    void OnDrawGizmos() {
        UnityEngine.Gizmos.DrawIcon(productSpot.position, "productGizmo.png");
    }

    private void ClearRequirements() {
        DestroyChild(reqSpot1);
        DestroyChild(reqSpot2);
        DestroyChild(reqSpot3);
        DestroyChild(reqSpot4);
    }

    /// <summary>
    /// Removes only the first child of a spot. Destroy is deferred to the end of the frame, so the
    /// child is still counted until then.
    /// </summary>
    private void DestroyChild (UnityEngine.Transform parent) {
        if (parent.childCount > 0) {
            UnityEngine.Transform child = parent.GetChild(0);
            Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// gems and counts are read as parallel arrays, and entry i goes to requirement spot i.
    /// </summary>
    private void CreateRequirements (ProductRequirements.LvlRequirements requirements) {
        for (int i=0; i<requirements.gems.Length; i++) {
			GEM_TYPE gemType = requirements.gems[i];
			int count = requirements.counts[i];

            UnityEngine.GameObject requirement = jewelerySpriteManager.CreateProductRequirement(gemType, count);

            requirement.transform.parent = GetRequirementSpot(i);
            requirement.transform.localPosition = UnityEngine.Vector3.zero;
        }
    }

    /// <summary>
    /// Only four spots exist. Index 4 or more logs a warning and stacks on the first spot.
    /// </summary>
    private UnityEngine.Transform GetRequirementSpot(int index) {
        if (index == 0) {
            return reqSpot1;
        } else if (index == 1) {
            return reqSpot2;
        } else if (index == 2) {
            return reqSpot3;
        } else if (index == 3) {
            return reqSpot4;
        }
        UnityEngine.Debug.LogWarning("No free requirement spot.");
        return reqSpot1;
    }

    private void ShowRequirements() {       
        requirements.SetActiveRecursively(true);
        buttons.SetActiveRecursively(false);
    }

    /// <summary>
    /// Activating buttons recursively turns both child buttons back on, so only the unwanted ones
    /// need hiding after.
    /// </summary>
    private void ShowButtons(bool sell, bool upgrade) {
        requirements.SetActiveRecursively(false);
        buttons.SetActiveRecursively(true);
        if (!sell) {
            sellButton.SetActiveRecursively(false);
        }
        if (!upgrade) {
            upgradeButton.SetActiveRecursively(false);
        }
    }

    private void HideButtons() {
        buttons.SetActiveRecursively(false);
    }

    /// <summary>
    /// The product script is kept before Product is set to null, because the setter clears
    /// productScript and unhooks its events. The sold event still receives the product.
    /// </summary>
    public void SellProduct() {
        HideButtons();

        Product productScript = ProductScript;
        Product = null;
        Style = PLACE_STYLE.STONE;

        if (GameUtils.PARTICLES_ON) {
            UnityEngine.Transform sellParticleContainer = PoolManager.Pools["Particles"].Spawn(Managers.Prefabs.sellItemParticles);
            if (sellParticleContainer != null) {
                sellParticleContainer.transform.position = productSpot.transform.position;
            }
        }

        if (ProductSoldEvent != null) {
            ProductSoldEvent(this, productScript);
        }
    }

    /// <summary>
    /// Resets the look to stone. New requirements come from the ProductUpgraded handler, not from
    /// here.
    /// </summary>
    public void UpgradeProduct() {
        ProductScript.Upgrade();
        Style = PLACE_STYLE.STONE;

        StartCoroutine(CreateParticlesAtProductSpot(Managers.Prefabs.productUpgradedParticles, 0f));
    }

    /// <summary>
    /// The upgrade button is offered only below LVL_3. The style follows the level: LVL_1 gives
    /// bronze, LVL_2 silver, LVL_3 gold. The style change also refreshes the star. Finished
    /// particles follow after 0.25 seconds.
    /// </summary>
    private void ProductFinished(Product product, PRODUCT_LVL lvl, int oldIncome, int newIncome) {
        ShowButtons(true, lvl != PRODUCT_LVL.LVL_3);
        priceText.Text = ""+ProductScript.Price;

        Style = GetStyle(lvl);

        StartCoroutine(CreateParticlesAtProductSpot(Managers.Prefabs.productFinishedParticles, 0.25f));

        if (ProductFinishedEvent != null) {
            ProductFinishedEvent(this, product, oldIncome, newIncome);
        }
    }

    /// <summary>
    /// The delay wait sits inside the particles check, so with particles off the coroutine ends at
    /// once. Particles spawn 5 units toward negative z from the product spot.
    /// </summary>
    private System.Collections.IEnumerator CreateParticlesAtProductSpot(UnityEngine.ParticleEmitter prefab, float delay) {
        if (GameUtils.PARTICLES_ON) {
            yield return new UnityEngine.WaitForSeconds(delay);

            UnityEngine.Vector3 particlesPosition = productSpot.transform.position + new UnityEngine.Vector3(0, 0, -5);
            PoolManager.Pools["Particles"].Spawn(prefab, particlesPosition, UnityEngine.Quaternion.identity);
        }
    }

    /// <summary>
    /// LVL_1 requirements are not rebuilt here; for other levels the widgets for the new
    /// requirements replace the old ones.
    /// </summary>
    private void ProductUpgraded(Product product, PRODUCT_LVL lvl) {
        if (lvl != PRODUCT_LVL.LVL_1) {
            ClearRequirements();
            CreateRequirements(ProductScript.ActualRequirements);
            ShowRequirements();
        }
    }

    /// <summary>
    /// Updates only the count texts of gem types already shown. Each count animates from the stored
    /// old value, then all gem labels are refreshed to reflect the chest.
    /// </summary>
    private void ProductModified(Product product, PRODUCT_LVL lvl) {
        for (int i=0; i<product.ActualRequirements.gems.Length; i++) {
            GEM_TYPE gemType = product.ActualRequirements.gems[i];
            
            ProductRequirementText productRequirementText = FindProductRequirementTextByType(gemType);
            if (productRequirementText != null) {
                int oldCount = productRequirementText.Count;
                int newCount = product.ActualRequirements.counts[i];

                productRequirementText.Count = newCount;
                productRequirementText.TextChanger.GraduallyChangeValue(oldCount, newCount);
            }
        }

        Managers.Objects.JeweleryGemLabels.UpdateJeweleryGems();
    }

    private ProductRequirementText FindProductRequirementTextByType(GEM_TYPE type) {
        foreach (ProductRequirementText requirementText in requirements.GetComponentsInChildren<ProductRequirementText>()) {
            if (requirementText.gemType == type) {
                return requirementText;
            }
        }
        return null;
    }

    private PLACE_STYLE GetStyle(PRODUCT_LVL lvl) {
        if (lvl == PRODUCT_LVL.LVL_1) {
            return PLACE_STYLE.BRONZE;
        } else if (lvl == PRODUCT_LVL.LVL_2) {
            return PLACE_STYLE.SILVER;
        } else if (lvl == PRODUCT_LVL.LVL_3) {
            return PLACE_STYLE.GOLD;
        } 
        return PLACE_STYLE.STONE;
    }

    /// <summary>
    /// Runs only for a non-operational slot. Once reactivated, an empty slot hides its requirement
    /// and button groups, which reactivation had turned on.
    /// </summary>
    public void Restore() {
        if (!Operational) {
            Operational = true;
            gameObject.SetActiveRecursively(true);
            RefreshStyle();
            if (Empty) {
                requirements.SetActiveRecursively(false);
                HideButtons();
            }

            if (JeweleryPlaceRestoredEvent != null) {
                JeweleryPlaceRestoredEvent(this);
            }
        }
    }
}
