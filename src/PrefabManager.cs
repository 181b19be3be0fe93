/*
 * Holds Inspector-assigned references to prefabs, particle emitters and icon objects for
 * characters, buildings, GUI elements, effects and info icons. The only logic is foodPrefab, which
 * returns the level-1 food prefab until another one is assigned to it.
 */
using UnityEngine;

// holds references to all character or architecture prefabs
public class PrefabManager : MonoBehaviour {
	
	// CHARACTERS
	public GameObject thiefPrefab;
	public GameObject magePrefab;
	public GameObject knightPrefab;
	public GameObject barbarianPrefab;
	
	/// <summary>
	/// Only foodPrefabLvl1 is read inside this class, as the fallback for foodPrefab; the other two
	/// levels are not used here.
	/// </summary>
	public Transform foodPrefabLvl1;
	public Transform foodPrefabLvl2;
	public Transform foodPrefabLvl3;
	private Transform food;
	/// <summary>
	/// If the private slot is null, the getter falls back to foodPrefabLvl1 and caches it. Unity's
	/// overloaded equality also treats a destroyed object as null, so that case falls back too.
	/// </summary>
	public Transform foodPrefab {
		get {
			if(food == null) {
				food = foodPrefabLvl1;
			}
			return food;
		}
		set { food = value; }
	}
	public Transform partyFoodPrefab;

	public Transform bonePrefab;
	
	public Transform foodIconPrefab;
	public Transform zzzIconPrefab;

	public Transform sellItemParticles;
	public Transform gemParticles;
	public Transform foodParticles;
	/// <summary>
	/// Unlike the Transform and GameObject fields, these use the ParticleEmitter component type, so
	/// they are referenced as components rather than as plain transforms.
	/// </summary>
	public ParticleEmitter evaporateParticles;
	public Transform magicJewelParticles;
	public Transform debrisRemovedParticles;
	public ParticleEmitter impWorkingParticles;
	public Transform productRequirementDoneParticles;
	public ParticleEmitter productUpgradedParticles;
	public ParticleEmitter productFinishedParticles;

	// ARCHITECTURE
	public GameObject nest1Prefab;
	public GameObject chestPrefab;
	public GameObject foodRackPrefab;
	public GameObject manaTreePrefab;
	public GameObject chefPrefab;
	
	
	#region GUIPrefabs
	public Transform fillRackButtonPrefab;
	public Transform chestProgressPrefab;
	public Transform infoTextBig;
	public Transform infoTextSmall;
	#endregion
	
	public Transform dragonLevelUpPrefab;

	public Transform GUIMarker;

	#region SellBoard
	public Transform reallySellBoard;
	public Transform productSellParticleMissile;
	public Transform gemSellParticleMissile;
	public Transform dailyIncomeParticleMissile;
	#endregion
    #region Wizard
    public Transform heroEssencePrefab;
    public Transform manaBallPrefab;
	public Transform manaBallCollectablePrefab;
    #endregion
    #region Particles & Misc
    public Transform slashPrefab;
    public Transform smokePlumePrefab;
    public Transform smokePlumeSmallPrefab;
	public Transform smokeJumpSmallPrefab;
    public Transform eggHatchSmokePoolPrefab;
    public GameObject voodooDollPrefab;
	public Transform silverCoin;
	public Transform goldCoin;
	public Transform partyGem;
	public Transform goldBar;
	public Transform banditEssenceCoin;
	#endregion	

	#region Info Icons
	public Transform foodInfoIcon;
	public Transform gemInfoIcon;
	public Transform essenceInfoIcon;
	public Transform manaInfoIcon;
	public Transform populationInfoIcon;
	public Transform goldInfoIcon;
	#endregion
	public GameObject schoolAGradePrefab;
	public Transform hereMakeMoneyArrow;
}
