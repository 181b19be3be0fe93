using UnityEngine;

/// <summary>
/// A reminder that shows arrow if player forgot to complete finished quests.
/// </summary>
public class QuestDoneReminder : AbstractNightArrowReminder {
    private bool lastNightQuestForgotten;
    /// <summary>
    /// Quest has to be completed after reaching this quest index.
    /// </summary>
    public int firstRemindingQuestIndex = 1;
    /// <summary>
    /// Reference of the complete button whose click hides the reminder.
    /// </summary>
    public GameObject completeButton;

    protected override void OnStart()
    {
        Managers.Objects.CaveGameManager.DayStarted += DayStarted;
    }

    private void DayStarted()
    {
        // Runs after the base handler hides the arrow. A quest already complete at day start marks
        // it forgotten for the coming night.
        if (Managers.Objects.QuestManager.CurrentQuestProgress >= 1)
        {
            lastNightQuestForgotten = true;
        }
    }

    protected override bool ShouldShowReminder()
    {
        return ( lastNightQuestForgotten 
            && Managers.Objects.QuestManager.CurrentQuestProgress >= 1 
            && Managers.Objects.QuestManager.ActualQuestIndex >= firstRemindingQuestIndex);
    }

    protected override void ReminderShown()
    {
        // Undone in ReminderHidden. There is no timer, so the arrow stays until day, a click or a
        // progress drop.
        completeButton.GetComponentInChildren<ObjectClickedScript>().ObjectClicked += CompleteClicked;
        Managers.Objects.QuestManager.QuestProgressChanged += QuestProgressChanged;
    }

    protected override void ReminderHidden()
    {
        completeButton.GetComponentInChildren<ObjectClickedScript>().ObjectClicked -= CompleteClicked;
        Managers.Objects.QuestManager.QuestProgressChanged -= QuestProgressChanged;
    }
    
    private void CompleteClicked()
    {
        // Only this click clears the flag; a hide caused by a progress drop leaves it set.
        lastNightQuestForgotten = false;
        HideReminder();
    }

    private void QuestProgressChanged(float progress)
    {
        if (progress < 1)
        {
            HideReminder();
        }
    }
}
