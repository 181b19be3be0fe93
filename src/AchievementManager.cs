/*
 * Counts player stats and raises one event per achievement at the moment a stat first crosses its
 * threshold. Each stat property's setter stores the new value and calls a matching CheckFor
 * method. That method asks an EarnedAchievementNow overload whether this update crossed the
 * threshold, or went from false to true, and invokes the event if it has subscribers. The
 * night-gems, night-money, no-death, population and chain achievements also set an AlreadyEarned
 * latch, so they fire at most once until Clear resets every stat. GetInstance finds and caches the
 * scene instance for other scripts.
 */
using UnityEngine;

public class AchievementManager : MonoBehaviour 
{
	//specific achievement_values for all achievements
	public int gemCollectedAchievement = 100;
	public int moneyEarnedAchievement = 1000;
	public int jewelsForgedAchievement = 50;
	public int trollKillsAchievement = 20;
	public int debrisRemovedAchievement = 30;
	public int gemsUsedInNightAchievement = 30;
	public int moneyEarnedInNightAchievement = 100;
	public int noDragonDeathInDaysAchievement = 10; // hero goes back
	public int cavePopulationAchievement = 15;
	public int heroesChainedInRowAchievement = 8;

	/// <summary>
	/// Latched once the gems-used-in-night event fires; the check ignores later crossings while
	/// this is true, and Clear sets it back to false.
	/// </summary>
	[HideInInspector] public bool gemsUsedInNightAlreadyEarned = false;
	/// <summary>
	/// Starts at -1, so with the default threshold of 10, eleven increments of one are needed
	/// before the 9-to-10 step fires the event.
	/// </summary>
	private int noDragonDeathInDays = -1; //internal counter
	
	[HideInInspector] public bool moneyEarnedInNightAlreadyEarned = false;
	[HideInInspector] public bool noDragonDeathInDaysAlreadyEarned = false;
	[HideInInspector] public bool cavePopulationAlreadyEarned = false;
	private int cavePopulation = 0;
	
	//stuff for achievement heroes chained it one row
	[HideInInspector] public bool heroesChainedInRowAlreadyEarned = false;

	//stats
	private int gemsCollected = 0;
	private int moneyEarned = 0;
	private int jewelsForged = 0;
	private int trollKills = 0;
	private int debrisRemoved = 0;
    private int gemsUsedInNight = 0;
    private int moneyEarnedInNight = 0;
    private int heroesChainedInRow = 0;
    private bool wormFound = false;
    private bool voodooDoll = false;
	private bool gameCompleted = false;
    private bool bonusLevelCompleted = false;
    private bool jeweleryPlaceUnlockedAchievement = false;
	private bool mode1UnlockedAchievement = false;
    private bool mode2UnlockedAchievement = false;


	/// <summary>
	/// These five are derived from the current count, so they read false again if the count is
	/// lowered or Clear resets it.
	/// </summary>
	public bool AchievementGemsCollectedAlreadyEarned { get{ return GemsCollected >= gemCollectedAchievement; } }
	public bool AchievementMoneyEarnedAlreadyEarned { get{ return MoneyEarned >= moneyEarnedAchievement; } }
	public bool AchievementJewelsForgedAlreadyEarned { get{ return JewelsForged >= jewelsForgedAchievement; } }
	public bool AchievementTrollKillsAlreadyEarned { get{ return TrollKills >= trollKillsAchievement; } }
	public bool AchievementDebrisRemovedAlreadyEarned { get{ return DebrisRemoved >= debrisRemovedAchievement; } }
	/// <summary>
	/// These five return the latch flags, which stay true after the count drops, until Clear.
	/// </summary>
	public bool AchievementGemsUsedInNightAlreadyEarned { get{ return gemsUsedInNightAlreadyEarned; } }
	public bool AchievementMoneyEarnedInNightAlreadyEarned { get{ return moneyEarnedInNightAlreadyEarned; } }
	public bool AchievementNoDragonDeathAlreadyEarned { get{ return noDragonDeathInDaysAlreadyEarned; } }
	public bool AchievementCavePopulationAlreadyEarned { get{ return cavePopulationAlreadyEarned; } }
	public bool AchievementHeroesChainedInRowAlreadyEarned { get{ return heroesChainedInRowAlreadyEarned; } }
	/// <summary>
	/// The bool achievements report the stat itself, so setting it back to false also makes them
	/// read as not earned.
	/// </summary>
	public bool AchievementWormFoundAlreadyEarned { get{ return WormFound; } }
	public bool AchievementVoodooDollAlreadyEarned { get{ return VoodooDoll; } }
	public bool AchievementGameCompletedAlreadyEarned { get{ return GameCompleted; } }
    public bool AchievementBonusLevelCompletedAlreadyEarned { get { return BonusLevelCompleted; } }
    public bool AchievementJeweleryPlaceUnlockedAlreadyEarned { get { return JeweleryPlaceUnlockedAchievement; } }
    public bool AchievementMode1UnlockedAlreadyEarned { get { return Mode1UnlockedAchievement; } }
    public bool AchievementMode2UnlockedAlreadyEarned { get { return Mode2UnlockedAchievement; } }



	//Event AchievementEarned
	public delegate void AchievementEarnedHandler();
    /// <summary>
    /// Raised synchronously from inside the stat setters. Each CheckFor method null-checks the
    /// event first, so a crossing that happens with no subscribers attached is simply missed.
    /// </summary>
    public event AchievementEarnedHandler AchievementGemsCollectedEarned;
    public event AchievementEarnedHandler AchievementMoneyEarnedEarned;
    public event AchievementEarnedHandler AchievementJewelsForgedEarned;
    public event AchievementEarnedHandler AchievementTrollKillsEarned;
    public event AchievementEarnedHandler AchievementDebrisRemovedEarned;
    public event AchievementEarnedHandler AchievementGemsUsedInNightEarned;
    public event AchievementEarnedHandler AchievementMoneyEarnedInNightEarned;
    public event AchievementEarnedHandler AchievementNoDragonDeathInDaysEarned;
    public event AchievementEarnedHandler AchievementCavePopulationEarned;
    public event AchievementEarnedHandler AchievementHeroesChainedInRowEarned;
    public event AchievementEarnedHandler AchievementWormFoundEarned;
    public event AchievementEarnedHandler AchievementVoodooDollEarned;
    public event AchievementEarnedHandler AchievementGameCompletedEarned;
    public event AchievementEarnedHandler AchievementBonusLevelCompletedEarned;
    public event AchievementEarnedHandler AchievementJeweleryPlaceUnlockedEarned;
    public event AchievementEarnedHandler AchievementMode1UnlockedEarned;
    public event AchievementEarnedHandler AchievementMode2UnlockedEarned;

	private static AchievementManager instance = null;
	/// <summary>
	/// Caches the manager found in the scene in a static field and skips the search once a manager
	/// is cached. If none is found, it logs an error, returns null and searches again on the next
	/// call.
	/// </summary>
	public static AchievementManager GetInstance()
	{
        if (instance == null)
		{
			// FindObjectOfType returns only an active object, so an inactive manager counts as not
			// found.
			instance = FindObjectOfType(typeof(AchievementManager)) as AchievementManager;
            if (instance == null)
                Debug.LogError("No AchievementManager found!");
		}

        return instance;
	}

    public int GemsCollected 								//per game	
	{
		get{ 													//Get is fired to often. Only check on set
			return gemsCollected;
		}
		// Every stat setter follows the same order: remember the old value, store the new one,
		// then check. Handlers raised from the check therefore read the updated value. Assigning
		// an unchanged value still runs the check, which then returns false.
		set{
			//save old value
			int oldValue = gemsCollected;

			gemsCollected = value;

			//check for achievements
			CheckForGemCollectedAchievement(oldValue, gemsCollected); 

		}
	}

    public int MoneyEarned 									//per game
	{
		get{return moneyEarned;}
		set{

			//save old value
			int oldValue = moneyEarned;

			//set new value
			moneyEarned = value;

			//check for achievements
			CheckForMoneyEarnedAchievement(oldValue, moneyEarned); 
		}
	}



	public int JewelsForged 								//per game 
	{
		get{return jewelsForged;}
		set{

			//save old value
			int oldValue = jewelsForged;

			//set new value
			jewelsForged = value;

			//check for achievements
			CheckForJewelsForgedAchievement(oldValue, jewelsForged); 
		}
	}

    public int TrollKills 									//per game
	{
		get{return trollKills;}
		set{

			//save old value
			int oldValue = trollKills;

			//set new value
			trollKills = value;

			//check for achievements
			CheckForTrollKillsAchievement(oldValue, trollKills); 
		}    
	}

    public int DebrisRemoved 								//per game
	{
		get{return debrisRemoved;}
		set{
			//save old value
			int oldValue = debrisRemoved;

			debrisRemoved = value;

			//check for achievements
			CheckForDebrisRemovedAchievement(oldValue, debrisRemoved); 
		}
	}

    /// <summary>
    /// Latched: the event fires on the first crossing of gemsUsedInNightAchievement. It does not
    /// fire again, even if the count is set back to 0 and climbs past the threshold, until Clear.
    /// </summary>
    public int GemsUsedInNight 								//per night
	{
		get{return gemsUsedInNight;}
		set{

			//save old value
			int oldValue = gemsUsedInNight;

			//set new value
			gemsUsedInNight = value;

			//check for achievements
			CheckForGemsUsedInNightAchievement(oldValue, gemsUsedInNight); 
		}   
	}

    /// <summary>
    /// Same latch behaviour as GemsUsedInNight, with moneyEarnedInNightAlreadyEarned as the flag.
    /// </summary>
    public int MoneyEarnedInNight 							//per night
	{
		get{return moneyEarnedInNight;}
		set{

			//save old value
			int oldValue = moneyEarnedInNight;

			//set new value
			moneyEarnedInNight = value;
			
			//check for achievements
			CheckForMoneyEarnedInNightAchievement(oldValue, moneyEarnedInNight); 

		}
	}

    /// <summary>
    /// Latched like the night stats, and counts up from -1 as described at the field.
    /// </summary>
    public int NoDragonDeathInDays 							//per game
	{
		get{return noDragonDeathInDays;}
		set{
			
			//save old value
			int oldValue = noDragonDeathInDays;

			//set new value
			noDragonDeathInDays = value;
			
			//check for achievements
			CheckForNoDragonDeathInDaysAchievement(oldValue, noDragonDeathInDays); 
		}
	}

    /// <summary>
    /// The population can move both ways. Because of the latch, a drop below
    /// cavePopulationAchievement followed by a rise back over it does not fire the event again.
    /// </summary>
    public int CavePopulation 
	{
		get{return cavePopulation;}
		set{

			//save old value
			int oldValue = cavePopulation;

			//set new value
			cavePopulation = value;

			//check for achievements
			CheckForCavePopulationAchievement(oldValue, cavePopulation); 
		}
		
	}

    /// <summary>
    /// Latched: with the default threshold of 8, going from 7 to 8 fires the event. Resetting to 0
    /// and reaching 8 again does not, until Clear.
    /// </summary>
    public int HeroesChainedInRow 							//per game
	{
		get{return heroesChainedInRow;}
		set{

			//save old value
			int oldValue = heroesChainedInRow;
			
			//set new value
			heroesChainedInRow = value;
			
			//check for achievements
			CheckForHeroesChainedInRowAchievement(oldValue, heroesChainedInRow); 
		}
	}
	
    //bool values
    public bool WormFound
	{
		get{return wormFound;}
		// Bool setters fire only on a change from false to true. Assigning true twice fires once,
		// but true, false, true fires twice, because these achievements have no latch.
		set{

			//save old value
			bool oldValue = wormFound;

			//set new value
			wormFound = value;

			//check for achievements
			CheckForWormFoundAchievement(oldValue, wormFound); 
		}
	}

    public bool VoodooDoll
	{
		get{return voodooDoll;}
		set{

			//save old value
			bool oldValue = voodooDoll;

			//set new value
			voodooDoll = value;

			//check for achievements
			CheckForVoodooDollAchievement(oldValue, voodooDoll); 
		}
	}

    public bool GameCompleted
	{
		get{return gameCompleted;}
		set{

			//save old value
			bool oldValue = gameCompleted;

			//set new value
			gameCompleted = value;

			//check for achievements
			CheckForGameCompletedAchievement(oldValue, gameCompleted); 
		}
	}

    public bool BonusLevelCompleted
    {
        get { return bonusLevelCompleted; }
        set
        {
            //save old value
            bool oldValue = bonusLevelCompleted;

            //set new value
            bonusLevelCompleted = value;

            //check for achievements
            CheckForBonusLevelCompletedAchievement(oldValue, bonusLevelCompleted);
        }
    }

    public bool JeweleryPlaceUnlockedAchievement
    {
        get { return jeweleryPlaceUnlockedAchievement; }
        set
        {
            //save old value
            bool oldValue = jeweleryPlaceUnlockedAchievement;

            //set new value
            jeweleryPlaceUnlockedAchievement = value;

            //check for achievements
            CheckForJeweleryPlaceUnlockedAchievement(oldValue, jeweleryPlaceUnlockedAchievement);
        }
    }

	public bool Mode1UnlockedAchievement
    {
        get { return mode1UnlockedAchievement; }
        set
        {
            //save old value
            bool oldValue = mode1UnlockedAchievement;

            //set new value
            mode1UnlockedAchievement = value;

            //check for achievements
            CheckForMode1UnlockedAchievement(oldValue, mode1UnlockedAchievement);
        }
    }

    public bool Mode2UnlockedAchievement
    {
        get { return mode2UnlockedAchievement; }
        set
        {
            //save old value
            bool oldValue = mode2UnlockedAchievement;

            //set new value
            mode2UnlockedAchievement = value;

            //check for achievements
            CheckForMode2UnlockedAchievement(oldValue, mode2UnlockedAchievement);
        }
    }

	
    //////////////////////////////////Not Public/////////////////////////////////
	
    /// <summary>
	/// Checks for gem collected achievement.
	/// </summary>
	private void CheckForGemCollectedAchievement(int oldValue, int newValue)
	{
		// Not latched: with threshold 100, going from 99 to 100 fires, and 100 to 101 does not.
		// Dropping to 50 and then setting 100 again fires a second time.
		if(EarnedAchievementNow(gemCollectedAchievement, oldValue, newValue))
		{
			if (AchievementGemsCollectedEarned != null)
				AchievementGemsCollectedEarned();
		}


	}
	/// <summary>
	/// Checks for money earned achievement.
	/// </summary>
	private void CheckForMoneyEarnedAchievement(int oldValue, int newValue)
	{
		if(EarnedAchievementNow(moneyEarnedAchievement, oldValue, newValue))
		{
			if (AchievementMoneyEarnedEarned != null)
				AchievementMoneyEarnedEarned();
		}


	}
	
	/// <summary>
	/// Checks for jewels forged achievement.
	/// </summary>
	private void CheckForJewelsForgedAchievement(int oldValue, int newValue)
	{
		if(EarnedAchievementNow(jewelsForgedAchievement, oldValue, newValue))
		{
			if (AchievementJewelsForgedEarned != null)
				AchievementJewelsForgedEarned();
		}



	}
	/// <summary>
	/// Checks for troll kills achievement.
	/// </summary>
	private void CheckForTrollKillsAchievement(int oldValue, int newValue)
	{
		if(EarnedAchievementNow(trollKillsAchievement, oldValue, newValue))
		{
			if (AchievementTrollKillsEarned != null)
				AchievementTrollKillsEarned();
		}



	}
	/// <summary>
	/// Checks for debris removed achievement.
	/// </summary>
	private void CheckForDebrisRemovedAchievement(int oldValue, int newValue)
	{
		if(EarnedAchievementNow(debrisRemovedAchievement, oldValue, newValue))
		{
			if (AchievementDebrisRemovedEarned != null)
				AchievementDebrisRemovedEarned();
		}


	}

	/// <summary>
	/// Checks for gems used achievement.
	/// </summary>
	private void CheckForGemsUsedInNightAchievement(int oldValue, int newValue)
	{
		// The flag is tested first and set before the event is raised, so a handler that changes
		// GemsUsedInNight again cannot trigger a second event.
		if(!gemsUsedInNightAlreadyEarned && EarnedAchievementNow(gemsUsedInNightAchievement, oldValue, newValue))
		{
			gemsUsedInNightAlreadyEarned = true;

			if (AchievementGemsUsedInNightEarned != null)
				AchievementGemsUsedInNightEarned();
		}

	}
	/// <summary>
	/// Checks for money earned in night achievement.
	/// </summary>
	private void CheckForMoneyEarnedInNightAchievement(int oldValue, int newValue)
	{
		if(!moneyEarnedInNightAlreadyEarned && EarnedAchievementNow(moneyEarnedInNightAchievement, oldValue, newValue))
		{
			moneyEarnedInNightAlreadyEarned = true;

			if (AchievementMoneyEarnedInNightEarned != null)
				AchievementMoneyEarnedInNightEarned();
		}


	}
	
	/// <summary>
	/// Checks for no dragon death in days achievement.
	/// </summary>
	private void CheckForNoDragonDeathInDaysAchievement(int oldValue, int newValue)
	{
		if(!noDragonDeathInDaysAlreadyEarned && EarnedAchievementNow(noDragonDeathInDaysAchievement, oldValue, newValue))
		{
			noDragonDeathInDaysAlreadyEarned = true;

			if (AchievementNoDragonDeathInDaysEarned != null)
				AchievementNoDragonDeathInDaysEarned();
		}


	}
	/// <summary>
	/// Checks for cave populated achievement.
	/// </summary>
	private void CheckForCavePopulationAchievement(int oldValue, int newValue)
	{
		if(!cavePopulationAlreadyEarned && EarnedAchievementNow(cavePopulationAchievement, oldValue, newValue))
		{
			cavePopulationAlreadyEarned = true;

			if (AchievementCavePopulationEarned != null)
				AchievementCavePopulationEarned();
		}


	}
    

	/// <summary>
	/// Checks for heros chained achievement.
	/// </summary>
	private void CheckForHeroesChainedInRowAchievement(int oldValue, int newValue)
	{
		if(!heroesChainedInRowAlreadyEarned && EarnedAchievementNow(heroesChainedInRowAchievement, oldValue, newValue))
		{
			heroesChainedInRowAlreadyEarned = true;

			if (AchievementHeroesChainedInRowEarned != null)
				AchievementHeroesChainedInRowEarned();
		}


	}
	/// <summary>
	/// Checks for worm found achievement.
	/// </summary>
	private void CheckForWormFoundAchievement(bool oldValue, bool newValue)
	{
		if(EarnedAchievementNow(oldValue, newValue))
		{
			if (AchievementWormFoundEarned != null)
				AchievementWormFoundEarned();
		}


	}
	/// <summary>
	/// Checks for voodoo doll achievement.
	/// </summary>
	private void CheckForVoodooDollAchievement(bool oldValue, bool newValue)
	{
		if(EarnedAchievementNow(oldValue, newValue))
		{
			if (AchievementVoodooDollEarned != null)
				AchievementVoodooDollEarned();
		}


	}
	/// <summary>
	/// Checks for game completed achievement.
	/// </summary>
	private void CheckForGameCompletedAchievement(bool oldValue, bool newValue)
	{
		if(EarnedAchievementNow(oldValue, newValue))
		{
			if (AchievementGameCompletedEarned != null)
				AchievementGameCompletedEarned();
		}


	}

    // check for that achievment
    private void CheckForBonusLevelCompletedAchievement(bool oldValue, bool newValue)
    {
        if (EarnedAchievementNow(oldValue, newValue))
        {
            if (AchievementBonusLevelCompletedEarned != null)
                AchievementBonusLevelCompletedEarned();
        }
    }
    /// <summary>
    /// The three unlock checks work like the other bool achievements but raise their own events.
    /// </summary>
    private void CheckForJeweleryPlaceUnlockedAchievement(bool oldValue, bool newValue)
    {
        if (EarnedAchievementNow(oldValue, newValue))
        {
            if (AchievementJeweleryPlaceUnlockedEarned != null)
                AchievementJeweleryPlaceUnlockedEarned();
        }
    }


	private void CheckForMode1UnlockedAchievement(bool oldValue, bool newValue)
    {
        if (EarnedAchievementNow(oldValue, newValue))
        {
            if (AchievementMode1UnlockedEarned != null)
                AchievementMode1UnlockedEarned();
        }
    }
	private void CheckForMode2UnlockedAchievement(bool oldValue, bool newValue)
    {
        if (EarnedAchievementNow(oldValue, newValue))
        {
            if (AchievementMode2UnlockedEarned != null)
                AchievementMode2UnlockedEarned();
        }
    }

	/// <summary>
	/// True only when this update crosses the threshold upward: the old value strictly below it and
	/// the new value at or above it. With threshold 30, 29 to 30 and 10 to 45 return true; 30 to 31
	/// and 31 to 29 return false. A large jump past the threshold counts as one crossing.
	/// </summary>
	private bool EarnedAchievementNow(int achievementValue, int oldValue, int newValue)
	{
		return (oldValue < achievementValue && newValue >= achievementValue);
	}

	/// <summary>
	/// True only for a change from false to true; true to true and any change to false return
	/// false.
	/// </summary>
	private bool EarnedAchievementNow(bool oldValue, bool newValue)
	{
		return (oldValue == false && newValue == true);
	}


	/// <summary>
	/// Resets every stat and latch to its initial value, ready for a new game.
	/// </summary>
	public void Clear()
	{
		// Backing fields are written directly, bypassing the setters, so resetting runs no
		// CheckFor method and raises no events.
		gemsCollected = 0;
		moneyEarned = 0;
		jewelsForged = 0;
		trollKills = 0;
		debrisRemoved = 0;
		
		gemsUsedInNightAlreadyEarned = false;
		gemsUsedInNight = 0;
		
		moneyEarnedInNightAlreadyEarned = false;
		moneyEarnedInNight = 0;
		
		noDragonDeathInDaysAlreadyEarned = false;
		// Matches the field initializer, so the no-death counter again needs the same number of
		// increments.
		noDragonDeathInDays = -1;
		
		cavePopulationAlreadyEarned = false;
		cavePopulation = 0;
		
		heroesChainedInRowAlreadyEarned = false;
		heroesChainedInRow = 0;
		
		wormFound = false;
		voodooDoll = false;
		gameCompleted = false;
        bonusLevelCompleted = false;
        jeweleryPlaceUnlockedAchievement = false;
		
		mode1UnlockedAchievement = false;
        mode2UnlockedAchievement = false;
	}
};
