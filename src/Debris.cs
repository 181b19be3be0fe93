/*
 * Runs one pile of debris that a gnome clears over a timed job. Start builds an inactive timer
 * whose duration is scaled by difficulty, and hooks into edit mode and save/load. A click or
 * CallImpToWork hands the job to a free gnome. WorkStarted and WorkStopped then run or pause the
 * timer and the progress bar. When the timer fires, RemoveDebrisCoroutine grants the rewards,
 * raises DebrisRemoved and deactivates the object. The static helpers apply a change to every
 * Debris found under Managers.Objects.Debrises.
 */
using UnityEngine;
using System.Collections;

[RequireComponent (typeof (ManualTrigger))]
public class Debris : MonoBehaviour {
	
	/// <summary>
	/// Unscaled base time, so each difficulty change rescales from it and earlier scalings do not
	/// stack.
	/// </summary>
	float originalTimeToRemove;
	public float timeToRemove = 60;
	public int popCapIncreasement = 1;
	Timer timer;
	bool beingRemoved;
	
	public delegate void DebrisHandler();
	public event DebrisHandler DebrisRemoved;
	public event DebrisHandler WorkCancelled;
	
	public GameObject progressBarPrefab;
	GameObject progressBar;
	UIProgressBar progress;
	bool progressFading; //czy zaczeto exitowac progress bara
	float fadeTime = 1;
	float actualFadeTime;
	public GameObject workingIconPrefab;
	GameObject workingIcon;
	
	// Use this for initialization
	void Start () {
		originalTimeToRemove = timeToRemove;
		// The inspector value becomes the difficulty-scaled time, and the base value is kept in
		// originalTimeToRemove.
		timeToRemove = Managers.Objects.Difficulty.GetDebrisTime(originalTimeToRemove);
		Managers.Objects.Difficulty.DifficultySetEvent += DifficultySet;
		
		timer = new Timer();
		timer.Time = timeToRemove;
		timer.AutoOff = true;
		timer.TimeIsUpEvent += RemoveDebris;
		// The timer starts inactive and counts only after WorkStarted sets Active.
		timer.Active = false;
		
		modelHoverScript = transform.FindChild("view/model").GetComponent<ModelHoverScript>();
		
		Managers.Objects.EditManager.EditModeEntered += EditOn;
		Managers.Objects.EditManager.EditModeExited += EditOff;
		
		// BeforeSave copies the timer state into the public fields below, and AfterLoad reads them
		// back.
		SaveGameManager.instance.CallWhenDoneLoading(AfterLoad);
		SaveGameManager.instance.CallBeforeSave(BeforeSave);
	}
	
	/*
	 * zalezy od poziomu trudnosci czas usuwania debris-a jest mauej/dluzej
	 */
	void DifficultySet(){
		// Rescales from the stored base time and passes the new length to the timer.
		timeToRemove = Managers.Objects.Difficulty.GetDebrisTime(originalTimeToRemove);
		timer.RemapTime(timeToRemove);
	}
	
	void BeforeSave(){
		debrisRemovingRemainingTime = timer.RemainingTime;
		debrisRemovingTime = TimeToRemove;
	}
	
	/// <summary>
	/// A value of -1 means nothing was saved, because AfterLoad applies only values above zero.
	/// </summary>
	[HideInInspector]
	public float debrisRemovingRemainingTime = -1;
	[HideInInspector]
	public float debrisRemovingTime = -1;
	void AfterLoad(){
		if(debrisRemovingTime > 0){
			// A saved value above 600 is replaced by 100, so 900 loads as 100, while 300 loads
			// unchanged.
			if(debrisRemovingTime > 600){
				debrisRemovingTime = 100;
			}
			timeToRemove = debrisRemovingTime;
			timer.Time = timeToRemove;
		}
		if(debrisRemovingRemainingTime > 0){
			if(debrisRemovingRemainingTime > 600){
				debrisRemovingRemainingTime = 100;
			}
			timer.LoadRemainingTime(debrisRemovingRemainingTime);
		}
		
		// In a restored game colliderSize keeps its saved value. In a fresh game it is read from
		// the child BoxCollider. A collider already shrunk to 0.01 per side (magnitude about
		// 0.017) is below 0.5, so the default size is used instead.
		if(!SaveGameManager.instance.RestoredGame){
			colliderSize = GetComponentInChildren<BoxCollider>().size;
			if(colliderSize.magnitude < .5f){
				colliderSize = new Vector3(2.3f, 2.2f, 3.5f);
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		timer.Update(Time.deltaTime);
		if(timer.Active){
			// Fraction of the work done, for example a Time of 60 with 15 remaining shows 0.75.
			// progress exists here because WorkStarted calls ShowProgress before it activates the
			// timer.
			progress.Value = 1 - (timer.RemainingTime / timer.Time);
		}
		if(progressFading && progress != null){
			actualFadeTime -= Time.deltaTime;
			if(actualFadeTime <= 0){
				actualFadeTime = 0; progressFading = false;
			}
			// The lerp reduces to actualFadeTime / fadeTime, so with 0.25 s left of a 1 s fade the
			// bar's alpha is 0.25.
			float nProgress = Mathf.Lerp(1, 0, 1 - (actualFadeTime/fadeTime));
			progress.SetColor(new Color(1,1,1,nProgress));
		}
		
		if(BeingRemoved){
		}
	}
	
	/// <summary>
	/// On the first call, DebrisManager supplies the time and it is recorded for saving. Each call
	/// then scales the duration by the worker's strength, so 60 s at strength 2 becomes 30 s.
	/// </summary>
	public void WorkStarted(float workingStrength){
		if(!timeFromManagerSet){
			Managers.Objects.DebrisManager.SetDebrisTime(this);
			debrisRemovingTime = TimeToRemove;
			timeFromManagerSet = true;
		}
		ShowProgress();
		timer.RemapTime(TimeToRemove/workingStrength);
		timer.Active = true;
	}
	
	public void WorkStopped(){
		HideProgress();
		timer.Active = false;
	}
	
	void RemoveDebris(){
		StartCoroutine(RemoveDebrisCoroutine());
	}
	
	[HideInInspector]
	public bool alreadyRemoved = false; //czy sprzatniety w trakcie sesji
	/// <summary>
	/// Edit-mode handlers are removed first because the object is about to be deactivated.
	/// </summary>
	IEnumerator RemoveDebrisCoroutine(){
		Managers.Objects.EditManager.EditModeEntered -= EditOn;
		Managers.Objects.EditManager.EditModeExited -= EditOff;
		
		
		//zwiekszenie pop cap (1)
		int oldPopCap = Managers.Player.CavePopulationCap;
		Managers.Player.CavePopulationCap += popCapIncreasement;
		int newPopCap = Managers.Player.CavePopulationCap;
		// The gain is measured as the change in the property, so the icon shows what the cap
		// actually grew by rather than popCapIncreasement.
		int addedPopCap = newPopCap - oldPopCap;
		if(addedPopCap > 0){
			Transform icon = PoolManager.Pools["Misc"].Spawn(Managers.Prefabs.populationInfoIcon, transform.position + new Vector3(0,1,-1), Quaternion.Euler(new Vector3(30,0,0)));
			icon.GetComponent<GraphicalInfoText>().SetText("+"+addedPopCap);
		}
		
		//tworzenie skarbu
		CreateTreasure();
		
		//wyludnienie teleportu
		GetComponent<ManualTrigger>().SendTriggerOnManually();
		
		//event BOOM
		if(DebrisRemoved != null){
			DebrisRemoved();
		}
		
		//usuniecie podmiany
		EditSwapScript swapScript = GetComponent<EditSwapScript>();
		if(swapScript != null){
			swapScript.OnDestroyMe();
		}
		
		Managers.Objects.Achievements.DebrisRemoved++;
		
		Transform particles = null;
		if(GameUtils.PARTICLES_ON){
			particles = (Transform) Instantiate(Managers.Prefabs.debrisRemovedParticles, transform.position, Quaternion.identity);
		}
		
		// Set before deactivating, because RestoreRemovalStatus, MakeClickable and
		// MakeNonClickable all read this flag later.
		alreadyRemoved = true;
		gameObject.SetActiveRecursively(!alreadyRemoved);
		
		if(GameUtils.PARTICLES_ON){
			yield return new WaitForSeconds(3.1f);
			Destroy(particles.gameObject);
		}
	}
	
	/// <summary>
	/// Reapplies the active state from alreadyRemoved, so debris removed earlier stays hidden.
	/// </summary>
	public void RestoreRemovalStatus(){
		gameObject.SetActiveRecursively(!alreadyRemoved);
	}
	
	public GameObject treasurePrefab;
	public bool spawnTreasure = false;
	[HideInInspector]
	public bool timeFromManagerSet = false;
	void CreateTreasure(){
		if(spawnTreasure){
			GameObject treasure = (GameObject) Instantiate(treasurePrefab);
			treasure.transform.position = transform.position;
			// Parented under the sweeping floor rather than this object, so the treasure stays
			// visible after the debris is deactivated.
			treasure.transform.parent = Managers.Objects.SweepingFloor.transform;
			
			treasure.GetComponent<TreasureScript>().TreasureValue = treasureValue;
		}
	}
	
	// -------------------------------------------------------------------------
	//  CLICKING LIKE A BOSS
	// -------------------------------------------------------------------------
	
	ModelHoverScript modelHoverScript;
	public int treasureValue = 100;
	
	void ModelClicked(){
		// Ignored while a gnome is already assigned or edit mode has disabled clicks.
		if(!CanBeRemoved()){
			return;
		}
		
		GnomeCoordinator imp =  Managers.Objects.CreatureManager.GetNonEngagedGnome();
		// CallImpToWork does nothing when no free gnome is returned, so the click is dropped.
		CallImpToWork(imp);
	}
	
	bool clickEnabled = true;
	bool CanBeRemoved(){
		return !BeingRemoved && clickEnabled;
	}
	
	public void CallImpToWork(GnomeCoordinator imp){
		// beingRemoved and the working icon change only when a gnome was actually assigned.
		if(imp != null){
			imp.RemoveDebris(this);
			beingRemoved = true;
			ShowWorkingIcon();
		}
	}
	
	public void CancelWork(){
		// Also reached by clicking the working icon, which ShowWorkingIcon subscribes to this
		// method.
		WorkStopped();
		beingRemoved = false;
		HideWorkingIcon();
		
		if(WorkCancelled != null){
			WorkCancelled();
		}
	}
	
	// -------------------------------------------------------------------------
	//  BEING REMOVED
	// -------------------------------------------------------------------------
	
	public float TimeToRemove{
		get{return timeToRemove;}
		// The setter takes an unscaled base time and stores the difficulty-scaled value, so the
		// getter returns the scaled time. The null check covers calls made before Start has
		// created the timer.
		set{
			originalTimeToRemove = value;
			timeToRemove = Managers.Objects.Difficulty.GetDebrisTime(originalTimeToRemove);
			if(timer != null){
				timer.RemapTime(timeToRemove);
			}
		}
	}
	
	public bool BeingRemoved{
		get{return beingRemoved;}
	}
	
	void ShowProgress(){
		// The bar is created once and reused. Later calls only cancel a running fade and reset it
		// to opaque white.
		if(progressBar == null){
			progressBar = (GameObject) Instantiate(progressBarPrefab);
			progressBar.transform.parent = transform;
			progressBar.transform.localPosition = new Vector3(-1,0.5f,-2);
			progress = progressBar.GetComponent<UIProgressBar>();
			progress.Value = 1 - (timer.RemainingTime / timer.Time);
		}
		progressFading = false;
		progress.SetColor(Color.white);
	}
	
	void HideProgress(){
		// Update then fades the bar out over fadeTime seconds, and the bar is kept rather than
		// destroyed.
		progressFading = true;
		actualFadeTime = fadeTime;
	}
	
	void ShowWorkingIcon(){
		if(workingIcon == null){
			workingIcon = (GameObject) Instantiate(workingIconPrefab);
			workingIcon.transform.parent = transform;
			workingIcon.transform.localPosition = new Vector3(0.5f,0.25f,-1);
			workingIcon.GetComponentInChildren<ModelObjectClickedScript>().ObjectClicked += CancelWork;
		}
	}
	
	void HideWorkingIcon(){
		if(workingIcon!=null){
			// Unsubscribe before destroying, so the handler does not outlive the icon.
			workingIcon.GetComponentInChildren<ModelObjectClickedScript>().ObjectClicked -= CancelWork;
			Destroy(workingIcon);
		}
	}
		
	// -------------------------------------------------------------------------
	//  CLICKING CONTROL
	// -------------------------------------------------------------------------
	
	[HideInInspector]
	public Vector3 colliderSize = Vector3.one;
	
	//klikanie zablokowane na poczatku
	public void MakeNonClickable(){
		if(!alreadyRemoved){
			transform.FindChild("view").GetComponentInChildren<BoxCollider>().size = new Vector3(0.01f,0.01f,0.01f);
		}
	}
	
	//unlock clicking
	public void MakeClickable(){
		if(!alreadyRemoved){
			transform.FindChild("view").GetComponentInChildren<BoxCollider>().size = colliderSize;
		}
	}
	
	public void MakeNonHoverable(){
		modelHoverScript.Activated = false;
	}
	
	public void MakeHoverable(){
		modelHoverScript.Activated = true;
	}
	
	
	private void EditOff(){
		clickEnabled = true;
		
		// When edit mode ends, debris is clickable only if some gnome is free to send.
		if(Managers.Objects.CreatureManager.GetNonEngagedGnome() == null){
			MakeNonClickable(); //blokowanie, bo imp nie jest dostepny - nei mozna puscic go do pracy
		}
		
		if(workingIcon != null){
			// Restores the cancel handler that EditOn removed, so clicking the icon cannot cancel
			// work during edit mode.
			workingIcon.GetComponentInChildren<ModelObjectClickedScript>().ObjectClicked += CancelWork;
		}
	}
	
	private void EditOn(){
		// Removal clicks are blocked by the flag, while the collider is restored to full size.
		clickEnabled = false;
		MakeClickable();
		
		if(workingIcon != null){
			workingIcon.GetComponentInChildren<ModelObjectClickedScript>().ObjectClicked -= CancelWork;
		}
	}
	
	//statycznea
	public static void MakeAllDebrisesClickable(){
		// Each static helper rescans the Debris components under Managers.Objects.Debrises on
		// every call.
		Debris[] debs = Managers.Objects.Debrises.GetComponentsInChildren<Debris>();
		foreach(Debris deb in debs){
			deb.MakeClickable();
		}
	} 
	
	public static void MakeAllDebrisesNonClickable(){
		Debris[] debs = Managers.Objects.Debrises.GetComponentsInChildren<Debris>();
		foreach(Debris deb in debs){
			deb.MakeNonClickable();
		}
	}
	
	public static Debris GetReadyToCollectDebris(){
		// GetComponentsInChildren skips inactive objects by default, so debris already removed is
		// never returned.
		Debris[] debs = Managers.Objects.Debrises.GetComponentsInChildren<Debris>();
		foreach(Debris deb in debs){
			if(deb.CanBeRemoved()){
				return deb;
			}
		}
		// Null when every remaining Debris is either being removed or has clicks disabled.
		return null;
	}
	
	
	public static void MakeAllDebrisesHoverable(){
		Debris[] debs = Managers.Objects.Debrises.GetComponentsInChildren<Debris>();
		foreach(Debris deb in debs){
			deb.MakeHoverable();
		}
	}
	
	public static void MakeAllDebrisesNonHoverable(){
		Debris[] debs = Managers.Objects.Debrises.GetComponentsInChildren<Debris>();
		foreach(Debris deb in debs){
			deb.MakeNonHoverable();
		}
	}
}
