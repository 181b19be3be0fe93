using UnityEngine;
using System;
using System.Collections;

/**
 * <p>Implements the party time spell, whose effects are:</p>
 * <ol>
 * <li>Heroes are scared away.</li>
 * <li>Clock and heroes get paused.</li>
 * <li>Coin cannons fire coins and a gem cannon fires a gem; the collected coins are counted.</li>
 * <li>Dancers get smoke puffs, party food is delivered and party music plays.</li>
 * </ol>
 */
public class PartyTimeSpell : AbstractSpell {
	
	// the casting PFSM
	private PlayMakerFSM fsm;	
	
	// dancing dragons
	public Transform[] dancers;
	
	// coin cannons
	public CoinCannonHandler coinCannonHandler;
	
	// display number
	public SpriteText counterText;
	/// <summary>
	/// Money gained since ResetCounter. For example, 1000 at the cast and 1250 now shows 250.
	/// Spending below the snapshot shows a negative number.
	/// </summary>
	private int collectedMoney;
	private int partyStartingMoney; // the starting amount of money
	
	// the gold coin pool
	public SpriteManager coinSpriteManager;
	
	// gem cannon
	private GemCannon gemCannon;
	public int gemValue = 200;
	
	// Use this for initialization
	void Start() {
		// assign fsm
		fsm = GetComponent<PlayMakerFSM>();
		// register to main events
		Managers.Player.MoneyChanged += MoneyChanged;
		// initialize gem cannon
		gemCannon = GemCannon.FromPositionAndForce(coinSpriteManager, new Vector3(-15, -3, -25), new Vector3(1000, 700, 0), new Vector3(15, -3, -25), new Vector3(-1000, 700, 0));
		// The inspector value of 200 replaces the GemCannon default of 50.
		gemCannon.GemValue = gemValue;
	}
	
	// Update is called once per frame
	void Update() {
		// update gem cannon
		gemCannon.OnUpdate(Time.deltaTime);
	}
	
	// manager events
	private void MoneyChanged(int oldValue, int newValue) {
		collectedMoney = newValue - partyStartingMoney;
		RefreshCounter();
	}
	
	// refreshing number
	private void RefreshCounter() {
		counterText.Text = string.Empty + collectedMoney;
	}
	
	// method to reset counter
	public void ResetCounter() {
		collectedMoney = 0;
		partyStartingMoney = Managers.Player.Money;
		RefreshCounter();
	}
	
	// this spell's cast method
	public override void CastSpell() {
		fsm.Fsm.Event("CAST_SPELL");
		// Snapshots the current money, so only money gained during this cast is counted.
		ResetCounter();
		TriggerSpellCast();
	}
	
	// creates smoke puffs for both dancers
	public void CreateDancersPuffs() {
		// With particles off, no puffs are spawned at all.
		if(GameUtils.PARTICLES_ON) {
			foreach(Transform dancer in dancers) {
				CreateDancerPuff(dancer);
			}
		}
	}
	
	private void CreateDancerPuff(Transform dancer) {
		// The integer Random.Range excludes its upper bound, so the z roll is 0 to 358 degrees.
		PoolManager.Pools["Misc"].Spawn(Managers.Prefabs.smokePlumePrefab, dancer.position + new Vector3(0f,1f,-1f), 
		                                   Quaternion.Euler(new Vector3(30f, 0f, UnityEngine.Random.Range(0,359))));
	}
	
	// fires coins from created cannons
	public void FireCoins() {
		// standard coin cannons
		coinCannonHandler.FireCannons();
		// gem cannon
		gemCannon.Fire(UnityEngine.Random.Range(3, 10));
	}
	
	// pauses Clock
	public void PauseClock() {
		Managers.Gui.clock.PauseClock();
		// Heroes are frozen along with the clock. UnpauseClock must re-enable the HeroManager.
		Managers.Objects.HeroManager.enabled = false;
	}
	
	// unpauses Clock
	public void UnpauseClock() {
		Managers.Gui.clock.UnpauseClock();
		Managers.Objects.HeroManager.enabled = true;
	}
	
	// scares heroes away by removing all their coordinators and creating leaving ones
	public void ScareHeroes() {
		Managers.Objects.HeroManager.ScareHeroes();
	}
		
	// deliver party food
	public void DeliverPartyFood() {
		// One portion per dragon. With no dragons, nothing is dropped.
		int numberOfDragons = Managers.Objects.DragonManager.GetAllDragons().Count;
		for(int i = 0; i < numberOfDragons; i++) {
			DropPartyFood();
		}
	}
	
	private void DropPartyFood() {
		Transform partyFood = PoolManager.Pools["Misc"].Spawn(Managers.Prefabs.partyFoodPrefab);
		// Spawned within 3 units of (50, 0, 0), then sent to a random spot in the walking area.
		partyFood.position = new Vector3(50f, 0f, 0f) + UnityEngine.Random.insideUnitSphere * 3f;
		
		Vector3 targetPos = Managers.Objects.WalkingArea.GetComponent<Area>().GetRandomPositionFromArea();
		Managers.Food.CreateFoodFromNowhere(partyFood.gameObject, targetPos);
	}
	
	/// <summary>
	/// Both fades run side by side as separate coroutines. The cheer plays 4 seconds in, which is 2
	/// seconds after the fades end.
	/// </summary>
	public IEnumerator StartPartyMusic() {
		// fade out main music during 2 seconds
		StartCoroutine(Managers.Audio.Music.FadeAudio(2f, AudioSourceExtension.Fade.OUT, Settings.Instance.MusicVolume));
		// fade in party music during 2 seconds
		StartCoroutine(Managers.Audio.MusicParty.FadeAudio(2f, AudioSourceExtension.Fade.IN, Settings.Instance.MusicVolume));
		// play back
		Managers.Audio.MusicParty.Play();
		// wait 4 seconds
		yield return new WaitForSeconds(4f);
		// play cheering sound
		Managers.Audio.Wohooo.Play();
	}
	
	public IEnumerator StopPartyMusic() {
		// fade in main music during 2 seconds
		StartCoroutine(Managers.Audio.Music.FadeAudio(2f, AudioSourceExtension.Fade.IN, Settings.Instance.MusicVolume));
		// fade out party music during 2 seconds
		StartCoroutine(Managers.Audio.MusicParty.FadeAudio(2f, AudioSourceExtension.Fade.OUT, Settings.Instance.MusicVolume, () => {
			// The party track stops only once its fade-out completes.
			Managers.Audio.MusicParty.Stop();
		}));
		// wait 1 second
		yield return new WaitForSeconds(1f);
		// play burp
		Managers.Audio.Burp.Play();
	}
}
