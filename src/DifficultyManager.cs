using UnityEngine;

/// <summary>
/// Scales the game's values by the profile's difficulty (SaveDataContainer.nightmare). Callers
/// pass unscaled values: casual leaves them as they are, nightmare multiplies each by its factor
/// below. DifficultySetEvent tells listeners to rescale once the save has loaded and whenever the
/// profile's difficulty changes.
/// </summary>
public class DifficultyManager : MonoBehaviour, IDifficultyFunction
{
	private static DifficultyManager instance = null;

	public delegate void DifficultySetHandler();
	public event DifficultySetHandler DifficultySetEvent;

	// Nightmare factors; casual uses 1 for every one of them.
	public float nightmareBanditLife = 1.5f;
	public float nightmareBanditSpeed = 1.25f;
	public float nightmareTrollSpeed = 0.8f;
	public float nightmareHeroSpawnTime = 0.75f;
	public float nightmareHeroWaveSize = 1.5f;
	public float nightmareSurvivalHeroWaveSizeAdd = 1.5f;
	public float nightmareMakeGemTime = 1.5f;
	public float nightmareArtifactPrice = 0.75f;
	public float nightmareArtifactIncome = 0.75f;
	public float nightmareDebrisTime = 1.5f;
	public float nightmareFoodToLevel = 1.5f;
	public float nightmareFoodPrice = 1.5f;
	public float nightmareEssenceDamage = 0.75f;
	public float nightmareSchoolPrice = 1.5f;

	private bool loaded = false;
	// The difficulty last announced through DifficultySetEvent.
	private bool nightmareSet = false;

	/// <summary>
	/// Found lazily and cached. Logs an error and returns null when the scene has none.
	/// </summary>
	public static DifficultyManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType(typeof(DifficultyManager)) as DifficultyManager;
				if (instance == null)
				{
					Debug.LogError("No DifficultyManager found!");
				}
			}
			return instance;
		}
	}

	void Start()
	{
		SaveGameManager.instance.CallWhenDoneLoading(LoadingDone);
	}

	void LoadingDone()
	{
		loaded = true;
		SetDifficulty();
	}

	/// <summary>
	/// The profile's flag is a plain field that the player chooser writes when a difficulty is
	/// chosen, so a change is noticed here, at most one frame late.
	/// </summary>
	void Update()
	{
		if (loaded && Nightmare != nightmareSet)
		{
			SetDifficulty();
		}
	}

	private void SetDifficulty()
	{
		nightmareSet = Nightmare;
		if (DifficultySetEvent != null)
		{
			DifficultySetEvent();
		}
	}

	/// <summary>
	/// Read live from the profile, so values asked for before loading ends use it too.
	/// </summary>
	private bool Nightmare
	{
		get { return SaveDataContainer.Instance.nightmare; }
	}

	/// <summary>
	/// The factor for the current difficulty: 1 in casual, the given one in nightmare.
	/// </summary>
	private float Factor(float nightmareFactor)
	{
		return Nightmare ? nightmareFactor : 1f;
	}

	#region IDifficultyFunction

	/// <summary>
	/// The base value times the difficulty factor.
	/// </summary>
	public float GetValue(float baseValue, float difficulty)
	{
		return baseValue * difficulty;
	}

	/// <summary>
	/// Rounded to the nearest whole number, e.g. 2 lives at 1.5 give 3.
	/// </summary>
	public int GetValue(int baseValue, float difficulty)
	{
		return Mathf.RoundToInt(baseValue * difficulty);
	}

	#endregion

	public int GetBanditLife(int lives)
	{
		return GetValue(lives, Factor(nightmareBanditLife));
	}

	public float GetBanditSpeed(float speed)
	{
		return GetValue(speed, Factor(nightmareBanditSpeed));
	}

	public float GetTrollSpeed(float speed)
	{
		return GetValue(speed, Factor(nightmareTrollSpeed));
	}

	public float GetHeroSpawnTime(float time)
	{
		return GetValue(time, Factor(nightmareHeroSpawnTime));
	}

	public int GetHeroWaveSize(int heroesCount)
	{
		return GetValue(heroesCount, Factor(nightmareHeroWaveSize));
	}

	public float GetSurvivaltHeroWaveSizeAdd(float heroesCountAdd)
	{
		return GetValue(heroesCountAdd, Factor(nightmareSurvivalHeroWaveSizeAdd));
	}

	/// <summary>
	/// Whole seconds in, scaled seconds out.
	/// </summary>
	public float GetMakeGemTime(int time)
	{
		return GetValue((float)time, Factor(nightmareMakeGemTime));
	}

	public int GetArtifactPrice(int price)
	{
		return GetValue(price, Factor(nightmareArtifactPrice));
	}

	public float GetArtifactIncome(float incomeMultiplier)
	{
		return GetValue(incomeMultiplier, Factor(nightmareArtifactIncome));
	}

	public float GetDebrisTime(float time)
	{
		return GetValue(time, Factor(nightmareDebrisTime));
	}

	public int GetFoodToLevel(int food)
	{
		return GetValue(food, Factor(nightmareFoodToLevel));
	}

	public int GetFoodPrice(int price)
	{
		return GetValue(price, Factor(nightmareFoodPrice));
	}

	public int GetEssenceDamage(int damage)
	{
		return GetValue(damage, Factor(nightmareEssenceDamage));
	}

	public int GetSchoolPrice(int price)
	{
		return GetValue(price, Factor(nightmareSchoolPrice));
	}
}
