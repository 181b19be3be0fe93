/*
 * Makes a dragon produce gems, either through a MakeGemAI schedule or through three per-gem
 * countdowns gated by its level. On the first day the AI is switched off and the first gem comes
 * after two seconds; the saved AI setting returns once that countdown ends. Near debris a gem is
 * deferred, and the checker's DebrisesFarEnough event later makes every deferred gem. Each gem
 * plays a sound and the make-gem animation, then spawns near GemCreator unless the dragon was
 * interrupted meanwhile.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(DragonAnimator))]
public class MakeGemScript : MonoBehaviour
{
	public delegate void GemBeingMadeHandler();
	public delegate void GemMadeHandler(Transform gem);
	public event GemBeingMadeHandler GemBeingMade;
	public event GemMadeHandler GemMade;
	
	public AudioClip clipGemMade;
	public AudioClip clipGemMadeChrr;
	
	public float makeGemRadius = 0.5f;
	
	private DragonLevelScript.DRAGON_LEVEL actualLevel = DragonLevelScript.DRAGON_LEVEL.LEVEL_1;
	
	private Transform gemCreator;
	private DragonAnimator animator;
	
	private float remainingTimeGem1;
	private float remainingTimeGem2;
	private float remainingTimeGem3;
	
	private bool gem1PickedUp = true;
	private bool gem2PickedUp = true;
	private bool gem3PickedUp = true;
	
	public int maxTimeGem1 = 10;
	public int minTimeGem1 = 5;
	
	public int maxTimeGem2 = 10;
	public int minTimeGem2 = 5;
	
	public int maxTimeGem3 = 10;
	public int minTimeGem3 = 5;
	
	public GEM_TYPE gem1;
	public GEM_TYPE gem2;
	public GEM_TYPE gem3;

	private bool interrupted = false;
	public bool Interrupted {
		get {
			return interrupted;
		}
		set {
			interrupted = value;
		}
	}
	
	private DebrisProximityChecker debrisChecker;
	
	///AI
	private MakeGemAI ai;
	
	public int anyGemTimeMin = 7;
	public int anyGemTimeMax = 13;
	
	public bool anyGemRandomOrder = true;
	
	public bool useAI = true;
	/// <summary>
	/// Holds the inspector useAI value while day one forces manual mode; UpdateGem1 restores it.
	/// </summary>
	private bool wasAIUsed = true;
	
	/// <summary>
	/// Gems chosen by the AI while near debris wait here until the debris checker reports the
	/// dragon is far enough away.
	/// </summary>
	private IList<GEM_TYPE> queue;
	
	private void Awake()
	{
		actualLevel = DragonLevelScript.DRAGON_LEVEL.LEVEL_1;
	}
	
	private void Start() 
	{
		// Each new day frees all three slots and drops deferred manual gems, while queued AI gems
		// are kept.
		Managers.Objects.CaveGameManager.DayStarted += ResetGemPickUps;
		Managers.Objects.CaveGameManager.DayStarted += ResetMakeGemOffDebris;
		
		gemCreator = transform.FindChild("view/GemCreator");
		
		animator = gameObject.GetComponent<DragonAnimator>();
		
		debrisChecker = GetComponent<DebrisProximityChecker>();
		debrisChecker.DebrisesFarEnough += MakeGemOffDebris;
		debrisChecker.enabled = false;
		
		if (Managers.Gui.dayCounter.Day <= 1) {
			// Int Random.Range excludes the upper bound, so this always yields 2 seconds.
			remainingTimeGem1 = UnityEngine.Random.Range(2, 3);
			wasAIUsed = useAI;
			useAI = false;
		} else {
			remainingTimeGem1 = Managers.Objects.Difficulty.GetMakeGemTime(UnityEngine.Random.Range(minTimeGem1, maxTimeGem1));
		}
		remainingTimeGem2 = Managers.Objects.Difficulty.GetMakeGemTime(UnityEngine.Random.Range(minTimeGem2, maxTimeGem2));
		remainingTimeGem3 = Managers.Objects.Difficulty.GetMakeGemTime(UnityEngine.Random.Range(minTimeGem3, maxTimeGem3));
		
		// SetActualLevel also creates the AI on demand, so Start builds it only if that has not
		// happened yet.
		if (ai == null) {
			InitAI();
		}
	}
	
	public void Restore() {
		SetActualLevel(GetComponent<DragonCoordinator>().DragonLevel);	
	}
	
	private void InitAI() {
		this.ai = MakeGemAI.Create(anyGemTimeMin, anyGemTimeMax, anyGemRandomOrder);
		ai.Enable();
		ai.MakeGem1Event += MakeGem1;
		ai.MakeGem2Event += MakeGem2;
		ai.MakeGem3Event += MakeGem3;
		queue = new List<GEM_TYPE>();
	}
	
	private void MakeGem1() {
		// Near debris the gem type is queued and the checker is switched on to watch for
		// clearance. AI gems carry no pick-up handler.
		if (debrisChecker.IsInDebrisRange()) {
			queue.Add(gem1);
			debrisChecker.enabled = true;
		} else {
			MakeGem(gem1, null);
		}	
	}
	
	private void MakeGem2() {
		if (debrisChecker.IsInDebrisRange()) {
			queue.Add(gem2);
			debrisChecker.enabled = true;
		} else {
			MakeGem(gem2, null);
		}
	}
	
	private void MakeGem3() {
		if (debrisChecker.IsInDebrisRange()) {
			queue.Add(gem3);
			debrisChecker.enabled = true;
		} else {
			MakeGem(gem3, null);
		}
	}

	private void Update() 
	{
		// Only one mode runs each frame: either the AI schedule or the three level-gated
		// countdowns.
		if (useAI) {
			ai.OnUpdate(Time.deltaTime);
		} else {
			UpdateGem1();
			UpdateGem2();
			UpdateGem3();
		}
	}
	
	private void UpdateGem1() 
	{
		// A countdown runs only once the level reaches its tier and the slot's previous gem was
		// picked up or eaten, so a slot waits while its last gem is still out.
		if ((int)actualLevel < (int)DragonLevelScript.DRAGON_LEVEL.LEVEL_1 )	
			return;
		
		if (!gem1PickedUp)
			return;

		remainingTimeGem1 -= Time.deltaTime;
		if (remainingTimeGem1 <= 0)
		{
			remainingTimeGem1 = Managers.Objects.Difficulty.GetMakeGemTime(UnityEngine.Random.Range(minTimeGem1, maxTimeGem1));

			// The slot is marked busy before the gem exists; Gem1PickedUp frees it when that gem
			// is picked up or eaten.
			gem1PickedUp = false;
			
			if (debrisChecker.IsInDebrisRange())
			{
				makeGem1OffDebris = true;
				debrisChecker.enabled = true;
			}
			else
				MakeGem(gem1, Gem1PickedUp);
			
			// Ends the first-day override, so from now on Update follows the saved useAI choice.
			useAI = wasAIUsed;
		}
	}
	
	private void UpdateGem2() 
	{
		if ((int)actualLevel < (int)DragonLevelScript.DRAGON_LEVEL.LEVEL_2 )	
			return;
		
		if (!gem2PickedUp)
			return;
		
		remainingTimeGem2 -= Time.deltaTime;
		if (remainingTimeGem2 <= 0)
		{
			remainingTimeGem2 = Managers.Objects.Difficulty.GetMakeGemTime(UnityEngine.Random.Range(minTimeGem2, maxTimeGem2));
			
			gem2PickedUp = false;

			if (debrisChecker.IsInDebrisRange())
			{
				makeGem2OffDebris = true;
				debrisChecker.enabled = true;
			}
			else
				MakeGem(gem2, Gem2PickedUp);
		}
	}

	private void UpdateGem3() 
	{
		if ((int)actualLevel < (int)DragonLevelScript.DRAGON_LEVEL.LEVEL_3 )	
			return;
		
		if (!gem3PickedUp)
			return;
		
		remainingTimeGem3 -= Time.deltaTime;
		if (remainingTimeGem3 <= 0)
		{
			remainingTimeGem3 = Managers.Objects.Difficulty.GetMakeGemTime(UnityEngine.Random.Range(minTimeGem3, maxTimeGem3));
			
			gem3PickedUp = false;
			
			if (debrisChecker.IsInDebrisRange())
			{
				makeGem3OffDebris = true;
				debrisChecker.enabled = true;
			}
			else
				MakeGem(gem3, Gem3PickedUp);
		}
	}
	
	private void MakeGem(GEM_TYPE gemType, GemPickUp.GemPickedUpHandler pickUpHandler) 
	{
		StartCoroutine(MakeGemCoroutine(gemType, pickUpHandler));
	}
	
	private IEnumerator MakeGemCoroutine(GEM_TYPE gemType, GemPickUp.GemPickedUpHandler pickUpHandler) {
		
		audio.clip = clipGemMadeChrr;
		audio.Play();
		
		animator.AnimMakeGem();
		
		if (GemBeingMade != null)
			GemBeingMade();
		
		yield return new WaitForSeconds(animator.GetLenghtOfMakeGemAnim());

		// Interrupted is checked after the animation wait, so a Sleep during the animation cancels
		// the gem but not the sound and animation already started.
		if (!Interrupted) {
			audio.clip = clipGemMade;
			audio.Play();
			
			Transform gem = Managers.Gems.CreateNewGem(gemType);
			// insideUnitCircle scaled by makeGemRadius scatters the gem on the floor plane: with
			// radius 0.5 it lands within half a unit of GemCreator in x and z.
			Vector2 rHit = UnityEngine.Random.insideUnitCircle;
			Vector3 randomOffset = new Vector3(rHit.x * makeGemRadius, 0, rHit.y * makeGemRadius);
			gem.position = gemCreator.transform.position + randomOffset;
			gem.parent = Managers.Objects.SweepingFloor.transform;
			
			if (GameUtils.PARTICLES_ON)
				PoolManager.Pools["Misc"].Spawn(Managers.Prefabs.smokeJumpSmallPrefab, transform.position + new Vector3(0, 2, -2), Quaternion.Euler(30, 0, 0));
			
			if (GemMade != null)
				GemMade(gem);
			
			// Only manual-mode gems get a handler; both picking up and eating the gem free its
			// slot.
			if (pickUpHandler != null) {
				gem.gameObject.GetComponent<GemPickUp>().GemPickedUp += pickUpHandler;
				gem.gameObject.GetComponent<GemPickUp>().GemEaten += pickUpHandler;
			}
		}
	}
	
	private bool makeGem1OffDebris = false;
	private bool makeGem2OffDebris = false;
	private bool makeGem3OffDebris = false;
	
	/// <summary>
	/// Runs when the debris checker reports clearance. It makes every deferred manual gem with its
	/// handler, then every queued AI gem, and disables the checker until another gem is deferred.
	/// </summary>
	private void MakeGemOffDebris()
	{
		if (makeGem1OffDebris)
			MakeGem(gem1, Gem1PickedUp);
		
		if (makeGem2OffDebris)
			MakeGem(gem2, Gem2PickedUp);
		
		if (makeGem3OffDebris)
			MakeGem(gem3, Gem3PickedUp);
		
		// The loop only starts coroutines and leaves the list untouched, so clearing it afterwards
		// is safe.
		ResetMakeGemOffDebris();
		
		foreach (GEM_TYPE type in queue) {
			MakeGem(type, null);
		}
		queue.Clear();
		
		debrisChecker.enabled = false;
	}
	
	public void SetActualLevel(DragonLevelScript.DRAGON_LEVEL level) {
		if (ai == null) {
			InitAI();
		} 
		this.actualLevel = level;
		// Level 2 gives the AI two gem events; unknown levels fall back to one and log a warning.
		ai.GemCount = GetGemCount();
	}
	
	private int GetGemCount() {
		if (this.actualLevel == DragonLevelScript.DRAGON_LEVEL.LEVEL_1) {
			return 1;
		} else if (this.actualLevel == DragonLevelScript.DRAGON_LEVEL.LEVEL_2) {
			return 2;
		} else if (this.actualLevel == DragonLevelScript.DRAGON_LEVEL.LEVEL_3) {
			return 3;
		} else {
			Debug.LogWarning("Unknown Dragon Level: " + this.actualLevel.ToString());
			return 1;
		}
	}
	
	public void WokenUp()
	{
		enabled = true;
		Interrupted = false;
		
		// Waking draws fresh countdowns and clears the deferral and pick-up flags, so manual gems
		// deferred before sleep are dropped.
		remainingTimeGem1 = Managers.Objects.Difficulty.GetMakeGemTime(UnityEngine.Random.Range(minTimeGem1, maxTimeGem1));
		remainingTimeGem2 = Managers.Objects.Difficulty.GetMakeGemTime(UnityEngine.Random.Range(minTimeGem2, maxTimeGem2));
		remainingTimeGem3 = Managers.Objects.Difficulty.GetMakeGemTime(UnityEngine.Random.Range(minTimeGem3, maxTimeGem3));
		
		ResetMakeGemOffDebris();
		ResetGemPickUps();
	}
	
	public void Sleep()
	{
		Interrupted = true;
		enabled = false;
		// With this component disabled, neither the AI nor the countdowns advance, and debris
		// watching stops too.
		debrisChecker.enabled = false;
	}
	
	private void Gem1PickedUp(GemPickUp gem) {
		gem1PickedUp = true;
	}
	
	private void Gem2PickedUp(GemPickUp gem) {
		gem2PickedUp = true;
	}
	
	private void Gem3PickedUp(GemPickUp gem) {
		gem3PickedUp = true;
	}
	
	private void ResetGemPickUps() {
		gem1PickedUp = true;
		gem2PickedUp = true;
		gem3PickedUp = true;
	}
	
	private void ResetMakeGemOffDebris() {
			makeGem1OffDebris = false;
			makeGem2OffDebris = false;
			makeGem3OffDebris = false;
	}
}
