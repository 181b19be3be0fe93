using UnityEngine;

/// <summary>
/// A quest for feeding a certain amount of dragons.
/// </summary>
public class FeedDragonsQuest : AbstractQuest {
    /// <summary>
    /// The goal of this quest.
    /// </summary>
    public int feedGoal = 10;

    /// <summary>
    /// Opts out of DragonFed event and sets counter to zero.
    /// </summary>
    protected override void OnResolveQuest()
    {
        Managers.Objects.DragonManager.DragonFed -= DragonFed;
        // The counter lives on QuestManager and start does not clear it, so this reset is what
        // lets the next dragon quest begin at zero.
        Managers.Objects.QuestManager.DragonsFedForQuest = 0;
    }

    /// <summary>
    /// Triggers the first event to be send to all observers.
    /// </summary>
    protected override void OnQuestStarted()
    {
        Managers.Objects.DragonManager.DragonFed += DragonFed;
        UpdateProgress();
    }

    /// <summary>
    /// Update the progress, eg. send an event to all observers.
    /// </summary>
    public override void UpdateProgress()
    {
        // Example: 7 fed with a goal of 10 reports 0.7; counts past the goal clamp to 1.
        float progress = (float)Managers.Objects.QuestManager.DragonsFedForQuest / (float)feedGoal;
        TriggerQuestProgressChanged(Mathf.Clamp01(progress));
    }

    /// <summary>
    /// Receives the information when a dragon has been fed. Counter will be increased and progression determined.
    /// </summary>
    private void DragonFed(GameObject dragon)
    {
        // Every DragonFed event counts once, whichever dragon was fed.
        Managers.Objects.QuestManager.DragonsFedForQuest++;

        UpdateProgress();
    }


    public override int GetActualCount()
    {
        return Managers.Objects.QuestManager.DragonsFedForQuest;
    }


    public override int GetGoalCount()
    {
        return feedGoal;
    }
}
