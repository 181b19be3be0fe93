using UnityEngine;

/// <summary>
/// A quest that fends of a certain amount of bandits.
/// </summary>
public class FendBanditsOffQuest : AbstractQuest {
    /// <summary>
    /// How many bandits?
    /// </summary>
    public int banditsGoal = 10;

    /// <summary>
    /// Opts out of the bandit fended off event and sets the counter to zero.
    /// </summary>
    protected override void OnResolveQuest()
    {
        Managers.Objects.HeroManager.HeroKilledEvent -= HeroKilled;
        // Shared counter on QuestManager; start does not clear it, so it must be zeroed here for
        // the next bandit quest.
        Managers.Objects.QuestManager.BanditsFendOffForQuest = 0;
    }

    /// <summary>
    /// Starts the bandit fended off event to be triggered by other gameobjects. And calculates the progression.
    /// </summary>
    protected override void OnQuestStarted()
    {
        Managers.Objects.HeroManager.HeroKilledEvent += HeroKilled;
        UpdateProgress();
    }

    /// <summary>
    /// Triggers an event sending the progression to obeservers.
    /// </summary>
    public override void UpdateProgress()
    {
        // Example: 3 of 5 reports 0.6; GetActualCount can exceed the goal while progress stays at
        // 1.
        float progress = (float)Managers.Objects.QuestManager.BanditsFendOffForQuest / (float)banditsGoal;
        TriggerQuestProgressChanged(Mathf.Clamp01(progress));
    }

    /// <summary>
    /// Receives the event about heros that have been killed by the Cave. Increases the counter and calculates the progression.
    /// </summary>
    private void HeroKilled(AbstractHeroCoordinator hero)
    {
        // Every HeroKilledEvent counts as one bandit, with no filter on the hero.
        Managers.Objects.QuestManager.BanditsFendOffForQuest++;
        UpdateProgress();
    }


    public override int GetActualCount()
    {
        return Managers.Objects.QuestManager.BanditsFendOffForQuest;
    }


    public override int GetGoalCount()
    {
        return banditsGoal;
    }
}
