/// <summary>
/// Builds sprite-based jewelery UI pieces: gem buttons and product requirement widgets for
/// JeweleryPlace, and pooled income coins. It uses the SpriteManager on the same object, which is
/// fetched only in Start, so these methods need Start to have run first.
/// </summary>
public class JewelerySpriteManager : UnityEngine.MonoBehaviour {
    private SpriteManager spriteManager;

    public UnityEngine.GameObject gemButtonPrefab;
	public UnityEngine.GameObject reqTextPrefab;
		
	void Start() {
		spriteManager = GetComponent<SpriteManager>();
	}
	
	public SpriteRoot CreateNewGemButton() {
		return CreateNewGemButton(1f, 1f);
	}
	
	/// <summary>
	/// The gem button is resized to the given width and height. The parameterless overload uses 1
	/// by 1.
	/// </summary>
	public SpriteRoot CreateNewGemButton(float width, float height) {
		SpriteRoot button = spriteManager.CreateSprite(gemButtonPrefab);
		button.width = width;
		button.height = height;
		
		return button;
	}

    /// <summary>
    /// Builds a requirement widget: a new ProductRequirement object holding a gem button, the gem
    /// sprite and a count text. The text is offset 0.7 right and 0.1 up. The attached
    /// ProductRequirementText gets references to all three pieces and the count, and InitCheck runs
    /// only after the hierarchy is complete. The caller owns the returned object and places it in a
    /// spot.
    /// </summary>
    public UnityEngine.GameObject CreateProductRequirement(GEM_TYPE type, int count) {

        UnityEngine.GameObject reqText = (UnityEngine.GameObject) UnityEngine.Object.Instantiate(reqTextPrefab);
        reqText.GetComponent<SpriteText>().Text = string.Empty + count;

        SpriteRoot gemButton = CreateNewGemButton();

        SpriteRoot gem = Managers.Objects.JeweleryGemManager.CreateNewJeweleryGem(type);

        UnityEngine.GameObject req = new UnityEngine.GameObject("ProductRequirement");
        ProductRequirementText reqTextScript = req.AddComponent<ProductRequirementText>();
        reqTextScript.TextChanger = reqText.GetComponent<SpriteTextIntChanger>();
        reqTextScript.gem = gem;
        reqTextScript.gemButton = gemButton;
        reqTextScript.gemType = type;
        reqTextScript.Count = count;
        reqTextScript.TextMaterial = reqText.renderer.material;

        UnityEngine.Transform reqTransform = req.transform;

        gemButton.transform.parent = reqTransform;
        gemButton.transform.localPosition = UnityEngine.Vector3.zero;

        gem.transform.parent = reqTransform;
        gem.transform.localPosition = UnityEngine.Vector3.zero;

        reqText.transform.parent = reqTransform;
        reqText.transform.localPosition = new UnityEngine.Vector3(0.7f, 0.1f, 0f);

        reqTextScript.InitCheck();

        return req;
    }


    public IncomeCoin CreateSilverCoin() {
        return CreateCoin(Managers.Prefabs.silverCoin);
    }

    public IncomeCoin CreateGoldCoin() {
        return CreateCoin(Managers.Prefabs.goldCoin);
    }

    public IncomeCoin CreateGoldBar() {
        return CreateCoin(Managers.Prefabs.goldBar);
    }

    public IncomeCoin CreateEssenceCoin() {
        return CreateCoin(Managers.Prefabs.banditEssenceCoin);
    }

    /// <summary>
    /// Spawns the coin from the Misc pool and registers its child named view with the sprite
    /// manager, then returns the IncomeCoin component.
    /// </summary>
    private IncomeCoin CreateCoin(UnityEngine.Transform coinPrefab) {
        UnityEngine.Transform coin = PoolManager.Pools["Misc"].Spawn(coinPrefab);
        spriteManager.AddSprite(coin.FindChild("view").gameObject);
		
        return coin.GetComponent<IncomeCoin>();
    }
}
