/*
 * Decides whether every achievement ticked on this component has been earned, by reading the
 * matching already-earned flags from the AchievementManager singleton. The public bools are set
 * per group to choose its members, and IsGroupComplete folds only those members into one answer.
 */
#pragma warning disable 1591

/// <summary>
///  Helper class with information about triggered bool
///  for achievement group
/// </summary>
public class AchievementGroup : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Each flag below puts one achievement into the group; unticked flags are ignored by
    /// IsGroupComplete, and a group with none ticked counts as complete.
    /// </summary>
    public bool achievementAllGems;
    public bool achievementAllJewels;
    public bool achievementAllMoney;
    public bool achievementDebris;
    public bool achievementGameCompleted;
    public bool achievementGemsInNight;
    public bool achievementHeroesChained;
    public bool achievementMoneyInNight;
    public bool achievementNoDragonDeath;
    public bool achievementPopulation;
    public bool achievementTrollKills;
    public bool achievementWorm;
    public bool achievementVoodooDoll;
    public bool achievementBonusLevelCompleted;

    public bool IsGroupComplete()
    {
        // Starts true so an empty group passes and each ticked achievement can only turn the
        // result false. Example: with achievementAllGems and achievementWorm ticked, gems earned
        // and the worm not earned, the result is true & true & false = false.
        bool isComplete = true;

        if (achievementAllGems)
        {
            isComplete &= AchievementManager.GetInstance().AchievementGemsCollectedAlreadyEarned;
        }

        if (achievementAllJewels)
        {
            isComplete &= AchievementManager.GetInstance().AchievementJewelsForgedAlreadyEarned;
        }

        if (achievementAllMoney)
        {
            isComplete &= AchievementManager.GetInstance().AchievementMoneyEarnedAlreadyEarned;
        }

        if (achievementDebris)
        {
            isComplete &= AchievementManager.GetInstance().AchievementDebrisRemovedAlreadyEarned;
        }

        if (achievementGameCompleted)
        {
            isComplete &= AchievementManager.GetInstance().AchievementGameCompletedAlreadyEarned;
        }

        if (achievementGemsInNight)
        {
            isComplete &= AchievementManager.GetInstance().AchievementGemsUsedInNightAlreadyEarned;
        }

        if (achievementHeroesChained)
        {
            isComplete &= AchievementManager.GetInstance().AchievementHeroesChainedInRowAlreadyEarned;
        }

        if (achievementMoneyInNight)
        {
            isComplete &= AchievementManager.GetInstance().AchievementMoneyEarnedInNightAlreadyEarned;
        }

        if (achievementNoDragonDeath)
        {
            isComplete &= AchievementManager.GetInstance().AchievementNoDragonDeathAlreadyEarned;
        }

        if (achievementPopulation)
        {
            isComplete &= AchievementManager.GetInstance().AchievementCavePopulationAlreadyEarned;
        }

        if (achievementTrollKills)
        {
            isComplete &= AchievementManager.GetInstance().AchievementTrollKillsAlreadyEarned;
        }

        if (achievementWorm)
        {
            isComplete &= AchievementManager.GetInstance().AchievementWormFoundAlreadyEarned;
        }

        if (achievementVoodooDoll)
        {
            isComplete &= AchievementManager.GetInstance().AchievementVoodooDollAlreadyEarned;
        }

        if (achievementBonusLevelCompleted)
        {
            isComplete &= AchievementManager.GetInstance().AchievementBonusLevelCompletedAlreadyEarned;
        }

        // Only the fourteen flags tested above take part, so a new achievement flag counts only
        // once it has its own check here.
        return isComplete;
    }
}
