/*
 * Drives the achievement screen. One frame after it starts, it turns each achievement's
 * ManualTrigger on or off from the AchievementManager's earned flags, then enables each of three
 * reward buttons whose AchievementGroup is complete. A complete group also sets the matching
 * unlock flag on the manager, and the profile is saved last so those flags are stored. SendTrigger
 * maps earned state to a trigger message, with earnedSendsOn deciding whether earned means on or
 * off.
 */
using System.Collections;
using System.Collections.Generic;

#pragma warning disable 1591

/// <summary>
/// Object on achievment scene, which sends trigger on in all achievements
/// groups objects.
/// </summary>
public class Achievements : UnityEngine.MonoBehaviour
{
    public ManualTrigger achievementAllGems;
    public ManualTrigger achievementDebris;
    public ManualTrigger achievementGameCompleted;
    public ManualTrigger achievementGemsInNight;
    public ManualTrigger achievementHeroesChained;
    public ManualTrigger achievementMoneyInNight;
    public ManualTrigger achievementNoDragonDeath;
    public ManualTrigger achievementPopulation;
    public ManualTrigger achievementTrollKills;
    public ManualTrigger achievementWorm;
    public ManualTrigger achievementVoodooDoll;
    public ManualTrigger achievementBonusLevelCompleted;
    /// <summary>
    /// Each group gates one reward: group1 gates reward1Button and the jewelery place unlock,
    /// group2 gates reward2Button and Mode1, group3 gates reward3Button and Mode2.
    /// </summary>
    public AchievementGroup group1;
    public AchievementGroup group2;
    public AchievementGroup group3;

    public UIButton reward1Button;
    public UIButton reward2Button;
    public UIButton reward3Button;

    /// <summary>
    /// When false, the mapping is reversed, so earned achievements switch their triggers off and
    /// unearned ones on.
    /// </summary>
    public bool earnedSendsOn = true;

    private System.Collections.IEnumerator Start()
    {
        // need to make one delay
        yield return 0;

        // Every trigger gets a message whether earned or not, so each achievement object ends in a
        // definite on or off state.
        SendTrigger(achievementAllGems, AchievementManager.GetInstance().AchievementGemsCollectedAlreadyEarned);
        SendTrigger(achievementDebris, AchievementManager.GetInstance().AchievementDebrisRemovedAlreadyEarned);
        SendTrigger(achievementGameCompleted, AchievementManager.GetInstance().AchievementGameCompletedAlreadyEarned);
        SendTrigger(achievementGemsInNight, AchievementManager.GetInstance().AchievementGemsUsedInNightAlreadyEarned);
        SendTrigger(achievementHeroesChained, AchievementManager.GetInstance().AchievementHeroesChainedInRowAlreadyEarned);
        SendTrigger(achievementMoneyInNight, AchievementManager.GetInstance().AchievementMoneyEarnedInNightAlreadyEarned);
        SendTrigger(achievementNoDragonDeath, AchievementManager.GetInstance().AchievementNoDragonDeathAlreadyEarned);
        SendTrigger(achievementPopulation, AchievementManager.GetInstance().AchievementCavePopulationAlreadyEarned);
        SendTrigger(achievementTrollKills, AchievementManager.GetInstance().AchievementTrollKillsAlreadyEarned);
        SendTrigger(achievementWorm, AchievementManager.GetInstance().AchievementWormFoundAlreadyEarned);
        SendTrigger(achievementVoodooDoll, AchievementManager.GetInstance().AchievementVoodooDollAlreadyEarned);
        SendTrigger(achievementBonusLevelCompleted, AchievementManager.GetInstance().AchievementBonusLevelCompletedAlreadyEarned);

        // An incomplete group disables its button, but the unlock flag below is only ever set to
        // true here and never cleared, so an unlock recorded earlier stays.
        reward1Button.controlIsEnabled = group1.IsGroupComplete();
        if (group1.IsGroupComplete())
        {
            AchievementManager.GetInstance().JeweleryPlaceUnlockedAchievement = true;
        }

        reward2Button.controlIsEnabled = group2.IsGroupComplete();
        if (group2.IsGroupComplete())
        {
            AchievementManager.GetInstance().Mode1UnlockedAchievement = true;
        }

        reward3Button.controlIsEnabled = group3.IsGroupComplete();
        if (group3.IsGroupComplete())
        {
            AchievementManager.GetInstance().Mode2UnlockedAchievement = true;
        }
        // Saving comes after all three unlock flags are decided, so the saved profile holds this
        // screen's unlocks.
        GameUtils.SaveProfileTier();
    }

    /// <summary>
    /// Sends trigger onEnable or onDisable to object
    /// </summary>
    /// <param name="trigger">The trigger.</param>
    /// <param name="earned">if set to <c>true</c> [earned].</param>
    private void SendTrigger(ManualTrigger trigger, bool earned)
    {
        // Four outcomes: with earnedSendsOn true, earned sends on and unearned sends off; with it
        // false, both are reversed. Each branch returns, so exactly one message reaches the
        // trigger.
        if (earnedSendsOn)
        {
            if (earned)
            {
                trigger.SendTriggerOnManually();
                return;
            }

            trigger.SendTriggerOffManually();
            return;
        }

        if (earned)
        {
            trigger.SendTriggerOffManually();
            return;
        }

        trigger.SendTriggerOnManually();
    }
}
