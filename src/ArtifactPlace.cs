/*
 * Manages one jeweler slot that holds an artifact: it shows the artifact's level, progress bar,
 * stars, price and gem requirements, and it spawns the coins when a delivery or sale pays out.
 * Assigning the Artifact property attaches the artifact's GameObject under artifactSpot and
 * subscribes to its finish, modification and upgrade events. Those handlers redraw the slot
 * through RefreshLvl and rebuild the requirement sprites. They also send events to the PlayMaker
 * FSMs that drive the buttons and the glass. Other managers react to the slot through
 * ArtifactSoldEvent, ArtifactFinishedEvent and ArtifactPlaceRestoredEvent.
 */
using System;
using System.Collections;
using UnityEngine;

public class ArtifactPlace : MonoBehaviour {
	public delegate void ArtifactPlaceHandler(ArtifactPlace place, Artifact artifact);
	public delegate void ArtifactPlaceRestoryHandler(ArtifactPlace place);

	public event ArtifactPlaceHandler ArtifactSoldEvent;
	public event ArtifactPlaceHandler ArtifactFinishedEvent;
	public event ArtifactPlaceRestoryHandler ArtifactPlaceRestoredEvent;

	public UIButton patternSprite;
	private UIButton refreshButton;
	public ProgressBarFiller bronzeProgress, silverProgress, goldProgress;
	private ProgressBarFiller actualProgressBar; //this depends on ArtifactsLvl
	public PackedSprite starNone, starOne, starTwo, starThree;
	public PlayMakerFSM fsm; //controls behaviour of jeweler place when upgrading
	public PlayMakerFSM glassFsm; //controls shiny glass above daltons and arrows when available
	public SpriteText priceText;
	
	public Transform reqSpot1, reqSpot2, reqSpot3, reqSpot4; //locations of products requirement
	public GameObject requirements; //parent changed to manage product requirement text
	public JewelerySpriteManager jewelerySpriteManager; //used for making requirements
	public JewelerySpriteManager incomeCoinSpriteManager; //used for making gold coins when selling
	public PlayMakerFSM sellButtonSpawnerFSM; //controls wether sell button is clickable
	
	private GameObject artifact;
	private Artifact artifactScript;
	public Transform artifactSpot; //artifacts on creation are spawned as child of this Transform
	
	public AudioSource artifactBuyPatternAudio, artifactFillAudio, artifactFinishedAudio, artifactUpgradedAudio, artifactSellAudio;
	public bool operational = true;
	/// <summary>
	/// Coin denominations used by DropCoinsCoroutine to split a payout into gold coins, silver
	/// coins and gold bars; each spawned coin carries the matching value.
	/// </summary>
	private int SILVER_COIN_VALUE = 1;
	private int GOLD_COIN_VALUE = 10;
	private int GOLD_BAR_VALUE = 15;
	
	public bool Operational {
		get {
			return operational;
		}
		set {
			operational = value;
		}
	}
	
	public bool Empty {
		get {
			return artifact == null;
		}
	}
	
	public GameObject Artifact {
		get {
			return artifact;
		}
		// Always clears the old requirement sprites first. A null value unsubscribes every handler
		// from the current script and clears its Place. A non-null value reparents the object to
		// artifactSpot, subscribes the handlers and schedules new requirement sprites after 0.25
		// s. The non-null branch does not unsubscribe a previously held script.
		set {
			ClearRequirements();
			
			if(value == null){
				artifact = null;
				if(ArtifactScript != null){
					ArtifactScript.Place = null;
					ArtifactScript.ArtifactFinished -= ArtifactFinished;
					ArtifactScript.ArtifactModificationStarted -= ArtifactModificationStarted;
					ArtifactScript.ArtifactModificationEnded -= ArtifactModificationEnded;
					ArtifactScript.ArtifactUpgraded -= ArtifactUpgraded;
					artifactScript = null;
				}
			}
			else{
				artifact = value;
				artifactScript = artifact.GetComponent<Artifact>();
				//place artifact
				artifact.transform.parent = artifactSpot;
				artifact.transform.localPosition = Vector3.zero;
				ArtifactScript.Place = this;
				ArtifactScript.ArtifactFinished += ArtifactFinished;
				ArtifactScript.ArtifactModificationStarted += ArtifactModificationStarted;
				ArtifactScript.ArtifactModificationEnded += ArtifactModificationEnded;
				ArtifactScript.ArtifactUpgraded += ArtifactUpgraded;
				// A price of 0 or below leaves the label blank instead of showing "0".
				priceText.Text = (ArtifactScript.Price > 0) ? ""+ArtifactScript.Price : "";
				CreateRequirements(ArtifactScript.ActualRequirements, 0.25f);
				ResolveRefreshButtonVisibility();
				// With auto-buy on, the upgrade FSM gets the same "ON_CLICK" a player tap would
				// send, as soon as the artifact is placed.
				if(Managers.Objects.CaveJewelerySwapManager.autoBuyPattern){
					fsm.Fsm.Event("ON_CLICK");
				}
			}
		}
	}
	
	public Artifact ArtifactScript {
		get {
			return artifactScript;
		}
	}
	
	/// <summary>
	/// A slot flagged non-operational starts fully deactivated and stays so until Restore is
	/// called.
	/// </summary>
	private void Start(){
		if(Operational){
			RefreshLvl();
		}
		else{
			gameObject.SetActiveRecursively(false);
		}
	}
	
	private void PlayAudio(AudioSource source){
		if(source != null){
			source.Play();
		}
	}
	
	private void OnDrawGizmos() {
		Gizmos.DrawIcon ( artifactSpot.position, "productGizmo.png" );
	}
	
	//enables or disables all buttons of this place
	public void Enable(bool enabled){
		// Covers every UIButton under this place, including the pattern, refresh and sell buttons
		// if they are children.
		foreach(UIButton button in GetComponentsInChildren<UIButton>()){
			button.controlIsEnabled = enabled;
		}
		// The glass FSM only gets the event while its GameObject is active, so a hidden glass
		// keeps its previous state.
		if(glassFsm.gameObject.active){
			glassFsm.Fsm.Event(enabled ? "ENABLE" : "DISABLE");
		}
	}
	
	public void EnabledSellButton(bool enabled){
		// The sell button is reached through the "label" GameObject variable stored in the spawner
		// FSM, not through a direct reference.
		sellButtonSpawnerFSM.FsmVariables.GetFsmGameObject("label").Value.GetComponent<UIButton>().controlIsEnabled = enabled;
	}

	/// <summary>
	/// The four Is…Starry checks split level and progress into exclusive bands. LVL_1 incomplete
	/// gives no star. LVL_1 complete or LVL_2 incomplete gives one star. LVL_2 complete or LVL_3
	/// incomplete gives two. LVL_3 complete gives three. Progress is compared with exactly 1, so
	/// 0.999 still counts as incomplete.
	/// </summary>
	private bool IsArtifactNoneStarry(){
		if(ArtifactScript == null || ArtifactScript.ActualRequirements == null){
			return false;
		}
		PRODUCT_LVL lvl = ArtifactScript.ActualLvl;
		float progress = ArtifactScript.ActualRequirements.GetProgress();
		return (lvl == PRODUCT_LVL.LVL_1 && progress < 1);
	}
	
	private bool IsArtifactBronzeStarry(){
		if(ArtifactScript == null || ArtifactScript.ActualRequirements == null){
			return false;
		}
		PRODUCT_LVL lvl = ArtifactScript.ActualLvl;
		float progress = ArtifactScript.ActualRequirements.GetProgress();
		return (lvl == PRODUCT_LVL.LVL_1 && progress == 1) || (lvl == PRODUCT_LVL.LVL_2 && progress < 1); 
	}
	
	private bool IsArtifactSilverStarry(){
		if(ArtifactScript == null || ArtifactScript.ActualRequirements == null){
			return false;
		}
		PRODUCT_LVL lvl = ArtifactScript.ActualLvl;
		float progress = ArtifactScript.ActualRequirements.GetProgress();
		return (lvl == PRODUCT_LVL.LVL_2 && progress == 1) || (lvl == PRODUCT_LVL.LVL_3 && progress < 1);
	}
	
	private bool IsArtifactGoldStarry(){
		if(ArtifactScript == null || ArtifactScript.ActualRequirements == null){
			return false;
		}
		PRODUCT_LVL lvl = ArtifactScript.ActualLvl;
		float progress = ArtifactScript.ActualRequirements.GetProgress();
		return (lvl == PRODUCT_LVL.LVL_3 && progress == 1);
	}
	
	private void ShowStar(){
		bool noneStarry = IsArtifactNoneStarry();
		bool bronzeStarry = IsArtifactBronzeStarry();
		bool silverStarry = IsArtifactSilverStarry();
		bool goldStarry = IsArtifactGoldStarry();
		// Stars only appear once the player can reach at least LVL_2; before that all four star
		// sprites are hidden.
		if(Managers.Player.MaxArtifactLevel >= PRODUCT_LVL.LVL_2){
			ShowStar(noneStarry, bronzeStarry, silverStarry, goldStarry);
		}
		else{
			ShowStar(false, false, false, false);
		}
	}
	private void ShowStar(bool showNone, bool showOne, bool showTwo, bool showThree){
		starNone.gameObject.SetActiveRecursively(showNone);
		starOne.gameObject.SetActiveRecursively(showOne);
		starTwo.gameObject.SetActiveRecursively(showTwo);
		starThree.gameObject.SetActiveRecursively(showThree);
	}
	
	/// <summary>
	/// Picks the progress bar for the artifact's level and animates it to the current requirement
	/// progress. It shows the pattern sprite only at LVL_0, which also covers an empty slot. It
	/// then updates the price and stars. actualProgressBar is assigned only here, so Fill relies on
	/// this having run at level 1 or higher.
	/// </summary>
	private void RefreshLvl(){
		PRODUCT_LVL lvl = (ArtifactScript != null)?ArtifactScript.ActualLvl:PRODUCT_LVL.LVL_0;
		if(lvl == PRODUCT_LVL.LVL_0){
			actualProgressBar = null;
			patternSprite.gameObject.SetActiveRecursively(true);
			ResolveRefreshButtonVisibility();
			bronzeProgress.gameObject.SetActiveRecursively(false);
			silverProgress.gameObject.SetActiveRecursively(false);
			goldProgress.gameObject.SetActiveRecursively(false);
			priceText.Text = "";
		}
		else if(lvl == PRODUCT_LVL.LVL_1){
			actualProgressBar = bronzeProgress;
			actualProgressBar.SetValueGradually(ArtifactScript.ActualRequirements.GetProgress());
			patternSprite.gameObject.SetActiveRecursively(false);
			bronzeProgress.gameObject.SetActiveRecursively(true);
			silverProgress.gameObject.SetActiveRecursively(false);
			goldProgress.gameObject.SetActiveRecursively(false);
			priceText.Text = ""+ArtifactScript.Price;
		}
		else if(lvl == PRODUCT_LVL.LVL_2){
			actualProgressBar = silverProgress;
			actualProgressBar.SetValueGradually(ArtifactScript.ActualRequirements.GetProgress());
			patternSprite.gameObject.SetActiveRecursively(false);
			bronzeProgress.gameObject.SetActiveRecursively(false);
			silverProgress.gameObject.SetActiveRecursively(true);
			goldProgress.gameObject.SetActiveRecursively(false);
			priceText.Text = ""+ArtifactScript.Price;
		}
		else if(lvl == PRODUCT_LVL.LVL_3){
			actualProgressBar = goldProgress;
			actualProgressBar.SetValueGradually(ArtifactScript.ActualRequirements.GetProgress());
			patternSprite.gameObject.SetActiveRecursively(false);
			bronzeProgress.gameObject.SetActiveRecursively(false);
			silverProgress.gameObject.SetActiveRecursively(false);
			goldProgress.gameObject.SetActiveRecursively(true);
			priceText.Text = ""+ArtifactScript.Price;
		}
		ShowStar();
	}
	
	private void ResolveRefreshButtonVisibility(){
		// The refresh button is a child named "@refreshButton" under the pattern sprite; it shows
		// only while the pattern sprite is visible and ProductHandler allows a restricted refill
		// for this place.
		if(CanRefillMe() && patternSprite.gameObject.active){
			patternSprite.transform.FindChild("@refreshButton").gameObject.SetActiveRecursively(true);
		}
		else{
			patternSprite.transform.FindChild("@refreshButton").gameObject.SetActiveRecursively(false);
		}
	}

	//called by NewGameManager to reset place to initial state
	public void Reset() {
		if(ArtifactScript != null){
			ArtifactScript.Reset();
		}
		// RefreshLvl starts gradual bar animations, so the three instant zero calls come after it
		// to snap every bar back to empty.
		RefreshLvl();
		bronzeProgress.SetValueInstantly(0);
		silverProgress.SetValueInstantly(0);
		goldProgress.SetValueInstantly(0);	
		if(ArtifactScript != null && Managers.Objects.CaveJewelerySwapManager.autoBuyPattern){
			fsm.Fsm.Event("ON_CLICK");
		}
	}
	
	public void BuyPattern(){
		PlayAudio(artifactBuyPatternAudio);
		// Buying a pattern upgrades the artifact. ArtifactUpgraded then rebuilds the requirements
		// and refreshes the level display.
		ArtifactScript.Upgrade();
	}
	
	public void Fill(){
		PlayAudio(artifactFillAudio);
		ArtifactScript.Fill();
		// The bar animates to the progress read after Fill has applied its change.
		actualProgressBar.SetValueGradually(ArtifactScript.ActualRequirements.GetProgress());
	}
	
	public void UpgradeArtifact(){
		PlayAudio(artifactUpgradedAudio);
		ArtifactScript.Upgrade();
	}
	
	public void SellArtifact(){
		// The script reference is kept because assigning null to Artifact clears artifactScript.
		// Listeners of ArtifactSoldEvent still receive the sold artifact.
		Artifact artifactCopy = ArtifactScript;
		artifactCopy.DropSellCoins();
		Artifact = null;
		PlayAudio(artifactSellAudio);
		if(ArtifactSoldEvent != null){
			ArtifactSoldEvent(this, artifactCopy);
		}
	}
	
	private void ArtifactFinished(Artifact artifact, PRODUCT_LVL lvl, int oldIncome, int newIncome){
		PlayAudio(artifactFinishedAudio);
		RefreshLvl();
		// The glass FSM is told the artifact is maxed when the finished level equals the player's
		// cap or reaches LVL_3, whichever comes first.
		if(lvl == Managers.Player.MaxArtifactLevel || lvl == PRODUCT_LVL.LVL_3){
			glassFsm.Fsm.Event("ARTIFACT_MAXED");
		}
		if(ArtifactFinishedEvent != null){
			ArtifactFinishedEvent(this, artifact);
		}
	}
	
	private void ArtifactModificationStarted(Artifact artifact, PRODUCT_LVL lvl, float startValue, float endValue){
		UpdateRequirements();
	}
	
	private void UpdateRequirements(){
		// Each requirement entry animates its matching text from the displayed count to the new
		// one; a gem type with no text under the requirements object is skipped.
		for(int i=0; i<ArtifactScript.ActualRequirements.gems.Length; i++){
			GEM_TYPE type = ArtifactScript.ActualRequirements.gems[i];
			ProductRequirementText productRequirementText = FindProductRequirementTextByType(type);
			if(productRequirementText != null){
				int oldValue = productRequirementText.Count;
				int newValue = ArtifactScript.ActualRequirements.counts[i];
				productRequirementText.Count = newValue;
				productRequirementText.TextChanger.GraduallyChangeValue(oldValue, newValue);
			}
		}
		
		Managers.Objects.JeweleryGemLabels.UpdateJeweleryGems();
	}
	
	private ProductRequirementText FindProductRequirementTextByType(GEM_TYPE type){
		// Searches the children of the requirements object and returns the first text whose
		// gemType matches, so duplicate gem types share one text.
		foreach(ProductRequirementText productRequirementText in requirements.GetComponentsInChildren<ProductRequirementText>()){
			if(productRequirementText.gemType == type){
				return productRequirementText;
			}
		}
		return null;
	}

	private void ArtifactModificationEnded(Artifact artifact, PRODUCT_LVL lvl, float startValue, float endValue){
		// An end value of 1 or more sends the finished event to the upgrade FSM; anything lower
		// sends the not-finished event.
		if(endValue >= 1){
			fsm.Fsm.Event("ARTIFACT_FINISHED");
		}
		else{
			fsm.Fsm.Event("ARTIFACT_NOT_FINISHED");
		}
	}

	private void ArtifactUpgraded(Artifact artifact, PRODUCT_LVL lvl){
		ClearRequirements();
		CreateRequirements(ArtifactScript.ActualRequirements, 0.25f);
		RefreshLvl();
	}

	private void ClearRequirements(){
		DestroyChild(reqSpot1);
		DestroyChild(reqSpot2);
		DestroyChild(reqSpot3);
		DestroyChild(reqSpot4);
	}

	/// <summary>
	/// Only the first child of a spot is destroyed, and Unity's Destroy takes effect at the end of
	/// the frame.
	/// </summary>
	private void DestroyChild(Transform parent){
		if(parent.childCount > 0){
			Destroy(parent.GetChild(0).gameObject);
		}
	}

	private void CreateRequirements(ProductRequirements.LvlRequirements requirements, float delay){
		if(requirements == null){ return;}
		StartCoroutine(CreateRequirementsCoroutine(requirements, delay));
	}

	private IEnumerator CreateRequirementsCoroutine(ProductRequirements.LvlRequirements requirements, float delay){
		yield return new WaitForSeconds(delay);
		// Entry i goes to requirement spot i. The gems and counts arrays are read with the same
		// index, so counts must be at least as long as gems.
		for(int i=0; i<requirements.gems.Length; i++){
			GEM_TYPE gemType = requirements.gems[i];
			int count = requirements.counts[i];
			GameObject req = jewelerySpriteManager.CreateProductRequirement(gemType, count);
			req.transform.parent = GetRequirementSpot(i);
			req.transform.localPosition = Vector3.zero;
		}
	}

	private Transform GetRequirementSpot(int index){
		if(index == 0) return reqSpot1;
		else if(index == 1) return reqSpot2;
		else if(index == 2) return reqSpot3;
		else if(index == 3) return reqSpot4;
		else {
			Debug.LogWarning("No free requirement spot.");
			return reqSpot1;
		}
	}
	
	//used by RestorationOrBlockManager to restore ArtifactPlace on pier if there are enough bricks
	public void Restore(){
		if(!Operational){
			Operational = true;
			gameObject.SetActiveRecursively(true);
			RefreshLvl();
			if(ArtifactPlaceRestoredEvent != null){
				ArtifactPlaceRestoredEvent(this);
			}
		}
	}

	//ProductPlaceManager calls this on successful delivery
	//DaltonManager calls this when Dalton delivers items from upgrade chest
	//JewelerCoinsManager calls it when delivery is successful
	public void DropCoins(int value, int bars, int essences){
		if(value > 0){
			StartCoroutine(DropCoinsCoroutine(value, bars, essences));
		}
	}

	private IEnumerator DropCoinsCoroutine(int value, int bars, int essences){
		// Bars are taken off the value first and the rest is paid in coins. For value 47 and 2
		// bars, 47 − 30 = 17 gives one gold coin and then seven silver coins, followed by 2 bars
		// and any essences, each 0.2 s apart. A value of 0 or below never starts this coroutine,
		// so bars and essences then drop nothing either.
		int valueToDrop = Mathf.Max(0, value-bars*GOLD_BAR_VALUE);
		while(valueToDrop > 0){
			if(valueToDrop >= GOLD_COIN_VALUE){
				MakeGoldCoin();
				valueToDrop -= GOLD_COIN_VALUE;
			}
			else{
				MakeSilverCoin();
				valueToDrop -= SILVER_COIN_VALUE;
			}
			yield return new WaitForSeconds(0.2f);
		}
		for(int i=0; i<bars; i++){
			MakeGoldBar();
			yield return new WaitForSeconds(0.2f);
		}
		for(int i=0; i<essences; i++){
			MakeEssence();
			yield return new WaitForSeconds(0.2f);
		}
	}

	private void MakeSilverCoin(){
		// Each Make… method spawns the coin at a random point within one unit of this place in x
		// and y. It takes z from the jewelery basket and writes a fixed target into the coin FSM's
		// "collectMeTarget" variable.
		IncomeCoin incomeCoin = incomeCoinSpriteManager.CreateSilverCoin();
		incomeCoin.Value = SILVER_COIN_VALUE;
		incomeCoin.JeweleryCoin = true;
		incomeCoin.CollectMeAudio = Managers.Audio.Cash;
		Vector2 randomCircleInsets = UnityEngine.Random.insideUnitCircle;
		Vector3 newCoinPosition = transform.position;
		newCoinPosition.x += randomCircleInsets.x;
		newCoinPosition.y += randomCircleInsets.y;
		newCoinPosition.z = Managers.Objects.JeweleryBasket.position.z;
		incomeCoin.transform.position = newCoinPosition;
		HutongGames.PlayMaker.FsmVector3 fsmVector3 = incomeCoin.GetComponent<PlayMakerFSM>().FsmVariables.GetFsmVector3("collectMeTarget");
		fsmVector3.Value = new Vector3(-111, 9.2f, -7);
	}

	private void MakeGoldCoin(){
		IncomeCoin incomeCoin = incomeCoinSpriteManager.CreateGoldCoin();
		incomeCoin.Value = GOLD_COIN_VALUE;
		incomeCoin.JeweleryCoin = true;
		incomeCoin.CollectMeAudio = Managers.Audio.Cash;
		Vector2 randomCircleInsets = UnityEngine.Random.insideUnitCircle;
		Vector3 newCoinPosition = transform.position;
		newCoinPosition.x += randomCircleInsets.x;
		newCoinPosition.y += randomCircleInsets.y;
		newCoinPosition.z = Managers.Objects.JeweleryBasket.position.z;
		incomeCoin.transform.position = newCoinPosition;
		HutongGames.PlayMaker.FsmVector3 fsmVector3 = incomeCoin.GetComponent<PlayMakerFSM>().FsmVariables.GetFsmVector3("collectMeTarget");
		fsmVector3.Value = new Vector3(-111, 9.2f, -7);
	}

	private void MakeGoldBar(){
		IncomeCoin incomeCoin = incomeCoinSpriteManager.CreateGoldBar();
		incomeCoin.Value = GOLD_BAR_VALUE;
		incomeCoin.JeweleryCoin = true;
		incomeCoin.CollectMeAudio = Managers.Audio.Cash;
		Vector2 randomCircleInsets = UnityEngine.Random.insideUnitCircle;
		Vector3 newCoinPosition = transform.position;
		newCoinPosition.x += randomCircleInsets.x;
		newCoinPosition.y += randomCircleInsets.y;
		newCoinPosition.z = Managers.Objects.JeweleryBasket.position.z;
		incomeCoin.transform.position = newCoinPosition;
		HutongGames.PlayMaker.FsmVector3 fsmVector3 = incomeCoin.GetComponent<PlayMakerFSM>().FsmVariables.GetFsmVector3("collectMeTarget");
		fsmVector3.Value = new Vector3(-111, 9.2f, -7);
	}

	private void MakeEssence(){
		IncomeCoin incomeCoin = incomeCoinSpriteManager.CreateEssenceCoin();
		// Essences carry no money value; they are only flagged with essenceCoin.
		incomeCoin.Value = 0;
		incomeCoin.essenceCoin = true;
		incomeCoin.JeweleryCoin = true;
		incomeCoin.CollectMeAudio = Managers.Audio.Cash;
		Vector2 randomCircleInsets = UnityEngine.Random.insideUnitCircle;
		Vector3 newCoinPosition = transform.position;
		newCoinPosition.x += randomCircleInsets.x;
		newCoinPosition.y += randomCircleInsets.y;
		newCoinPosition.z = Managers.Objects.JeweleryBasket.position.z;
		incomeCoin.transform.position = newCoinPosition;
		HutongGames.PlayMaker.FsmVector3 fsmVector3 = incomeCoin.GetComponent<PlayMakerFSM>().FsmVariables.GetFsmVector3("collectMeTarget");
		fsmVector3.Value = new Vector3(-111, 9.2f, -7);
	}
	
	public void RefillMe(){
		Managers.Objects.ProductHandler.GetComponent<ProductHandler>().RefillPlaceRestricted(this);
	}
	
	/// <summary>
	/// Decides the refresh button's visibility through ProductHandler, the same handler RefillMe
	/// asks to perform the refill.
	/// </summary>
	private bool CanRefillMe(){
		return Managers.Objects.ProductHandler.GetComponent<ProductHandler>().CanRefillPlaceRestricted(this);
	}
}
