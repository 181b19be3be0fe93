/// <summary>
/// Shows one gem type in the jewelery UI: its price, how many of that gem the chest holds, and two
/// sell buttons. Start fills the buttons with type, price and a back-reference, then hides
/// everything. UpdateStatus, called from outside, creates the gem sprite and button the first time
/// a gem of this type exists. It also toggles the sell buttons and animates the count. The gem
/// transform created there is also where sell particle missiles start.
/// </summary>
public class JeweleryGemLabel : UnityEngine.MonoBehaviour {
    public GEM_TYPE type;
    public int price;

    /// <summary>
    /// Last count shown; the next count animates from this value.
    /// </summary>
    private int lastGemCount = 0;

    public SpriteTextIntChanger numberLabel;
    public SpriteText priceLabel;
    public SellGemScript sellButton;
    public SellGemScript sellButtonAll;
    private UIButton sellButtonUI;
    private UIButton sellButtonAllUI;

    private UnityEngine.Transform gem;
    private UnityEngine.Transform gemButton;

    /// <summary>
    /// Set once the gem sprite and button have been created, so they are never created twice.
    /// </summary>
    private bool gemPossesed = false;

    public JewelerySpriteManager jewelerySpriteManager;

    void Start() {
        gemPossesed = false;

        priceLabel.Text = string.Empty + price;
        
        sellButton.GemType = type;
        sellButton.Price = price;
        sellButton.Parent = this;
        sellButtonUI = sellButton.GetComponent<UIButton>();

        sellButtonAll.GemType = type;
        sellButtonAll.Price = price;
        sellButtonAll.Parent = this;      
        sellButtonAllUI = sellButtonAll.GetComponent<UIButton>();

        // Hidden until UpdateStatus finds a gem of this type in the chest.
        Hide();
    }

    private void RefreshCount() {
        int count = Managers.Objects.ChestManager.GetNumberOfAllGemsOfType(type);
        if (lastGemCount != count) {
            numberLabel.GraduallyChangeValue(lastGemCount, count);
            lastGemCount = count;
        }
    }

    /// <summary>
    /// The sell buttons are enabled only while the chest holds this gem type. Once the gem visuals
    /// exist they stay, even if the count later drops to zero.
    /// </summary>
    public void UpdateStatus() {      
        if (Managers.Objects.ChestManager.ExistsGem(type)) {
            if (!gemPossesed) {
                gemPossesed = true;
                
                gem = Managers.Objects.JeweleryGemManager.CreateNewJeweleryGem(type).transform;
                gem.parent = transform;
                gem.localPosition = UnityEngine.Vector3.zero;

                gemButton = jewelerySpriteManager.CreateNewGemButton().transform;
                gemButton.parent = transform;
                gemButton.localPosition = UnityEngine.Vector3.zero;
                
                // Show re-enables every renderer, sprite and button under this label, including
                // the gem and button just created.
                Show();
            }
            sellButtonUI.controlIsEnabled = true;
            sellButtonAllUI.controlIsEnabled = true;
        } else {
            sellButtonUI.controlIsEnabled = false;
            sellButtonAllUI.controlIsEnabled = false;
        }

        RefreshCount();
    }

    private void Show() {
        SetVisible(true);
    }

    private void Hide() {
        SetVisible(false);
    }

    /// <summary>
    /// Toggles components rather than game objects, so the label keeps running Start and coroutines
    /// while invisible.
    /// </summary>
    private void SetVisible(bool visible) {
        foreach (UnityEngine.MeshRenderer mesh in GetComponentsInChildren<UnityEngine.MeshRenderer>()) {
            mesh.enabled = visible;
        }
        foreach (PackedSprite sprite in GetComponentsInChildren<PackedSprite>()) {
            sprite.enabled = visible;
        }
		foreach (UIButton button in GetComponentsInChildren<UIButton>()) {
			button.enabled = visible;
		}
	}

    public void CreateSellGemParticleMissiles(int count) {
        StartCoroutine(CreateSellGemParticleMissilesCoroutine(count));
    }
    /// <summary>
    /// A do-while loop, so even a count of 0 produces one missile. With count 3, missiles appear at
    /// 0, 0.3 and 0.6 seconds, and the coroutine ends after a last 0.3 second wait.
    /// </summary>
    private System.Collections.IEnumerator CreateSellGemParticleMissilesCoroutine(int count) {
        int remains = count;

        do {
            CreateSellGemParticleMissile();
            remains--;
            yield return new UnityEngine.WaitForSeconds(0.3f);
        } while (remains > 0);
    }

    /// <summary>
    /// Reads gem.position, so it relies on UpdateStatus having already created the gem.
    /// </summary>
    private void CreateSellGemParticleMissile() {
        if (GameUtils.PARTICLES_ON) {
            UnityEngine.Transform missile = PoolManager.Pools["Particles"].Spawn(Managers.Prefabs.gemSellParticleMissile);
            if (missile != null) {
                missile.position = gem.position;
            }
        }
    }
}
