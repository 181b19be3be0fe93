using UnityEngine;

/// <summary>
/// A quest that collects a certain amount of mana.
/// </summary>
public class CollectManaQuest : AbstractQuest{

    /// <summary>
    /// Determining if the mana should be resetted at the end of the quest.
    /// </summary>
    public bool removeAtComplete;
    /// <summary>
    /// How much mana should be collected?
    /// </summary>
    public int manaGoal = 3;

    /// <summary>
    /// Opts out of the mana change listener at the end of the quest and might remove the mana.
    /// </summary>
    protected override void OnResolveQuest()
    {
        // Unsubscribed before the removal below, so any ManaChanged it raises no longer reaches
        // this finished quest.
        Managers.Player.ManaChanged -= UpdateProgress; 
        if (removeAtComplete)
        {
            // mana shouldn't be zero anyway but to be on the save side
            Managers.Mana.RemoveMana(manaGoal);
        }
    }

    /// <summary>
    /// Starts the progression calculation.
    /// </summary>
    protected override void OnQuestStarted()
    {
        // Progress uses the total mana held, so mana owned before the start already counts; the
        // immediate update publishes it.
        Managers.Player.ManaChanged += UpdateProgress;
        UpdateProgress();
    }


    /// <summary>
    /// Triggers the event that sends the new progression to other observers.
    /// </summary>
    public override void UpdateProgress()
    {
        UpdateProgress(0, Managers.Player.Mana);
    }

    /// <summary>
    /// Matches the ManaChanged signature; oldValue is unused. Example: 2 mana with a goal of 3
    /// reports 0.67, and 5 mana reports 1.
    /// </summary>
    private void UpdateProgress(int oldValue, int newValue)
    {
        float progress = newValue / (float)manaGoal;
        TriggerQuestProgressChanged(Mathf.Clamp01(progress));
    }


    public override int GetActualCount()
    {
        return Managers.Player.Mana;
    }


    public override int GetGoalCount()
    {
        return manaGoal;
    }
}
