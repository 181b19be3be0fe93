using UnityEngine;

/// <summary>
/// A Quest to make a certain amount of gold pieces.
/// </summary>
public class MakeMoneyQuest : AbstractQuest {

    /// <summary>
    /// How mouny gold pieces?
    /// </summary>
    public int moneyGoal = 100;
    /// <summary>
    /// Determining if the money should be resetted at the end of the quest.
    /// </summary>
    public bool removeAtComplete = true;

    /// <summary>
    /// Opts out of the money listener and might reset the money.
    /// </summary>
    protected override void OnResolveQuest()
    {
        // Unsubscribed before the subtraction, so the resulting money change is not fed back into
        // this quest.
        Managers.Player.MoneyChanged -= UpdateProgress;
        if (removeAtComplete)
        {
            // Takes exactly the goal and keeps any surplus: 130 gold with a goal of 100 leaves 30.
            Managers.Player.Money -= moneyGoal;
        }
    }

    /// <summary>
    /// Starts the progression calculation.
    /// </summary>
    protected override void OnQuestStarted()
    {
        // Money held before the start counts; the immediate update publishes it.
        Managers.Player.MoneyChanged += UpdateProgress;
        UpdateProgress();
    }

    /// <summary>
    /// Triggers an event to send the progression to the observers.
    /// </summary>
    public override void UpdateProgress()
    {
        UpdateProgress(0, Managers.Player.Money);
    }

    private void UpdateProgress(int oldValue, int newValue)
    {
        float progress = newValue / (float)moneyGoal;
        TriggerQuestProgressChanged(Mathf.Clamp01(progress));
    }


    public override int GetActualCount()
    {
        return Managers.Player.Money;
    }


    public override int GetGoalCount()
    {
        return moneyGoal;
    }
}
