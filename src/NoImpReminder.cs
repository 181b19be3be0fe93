using UnityEngine;

/// <summary>
/// A reminder to get an imp.
/// </summary>
public class NoImpReminder : AbstractNightArrowReminder {
    /// <summary>
    /// The reference of the panelmanager used to bring the imp panel in.
    /// </summary>
    public UIPanelManager panelManager;
    public int secondsToShow = 3;
    /// <summary>
    /// The panel to bring in if the player starts the reminder.
    /// </summary>
    public UIPanelBase panelWithImp;
    /// <summary>
    /// Quest will trigger reminder when index is reached.
    /// </summary>
    public int firstRemindingQuestIndex = 1;
    /// <summary>
    /// Reminder will appear every x night where x is noImpRemindingFrequency.
    /// </summary>
    public int noImpRemindingFrequency = 2;
    private int daysToRemind = 0;
    private Timer timer;

    protected override void OnStart()
    {
        daysToRemind = 0;

        // Runs after the base DayStarted handler, so any arrow is hidden before the countdown
        // changes.
        Managers.Objects.CaveGameManager.DayStarted += DayStarted;

        timer = new Timer();
        timer.Time = secondsToShow;
        timer.AutoOff = true;
        timer.TimeIsUpEvent += TimerDone;
        timer.Active = false;
    }

    void Update()
    {
        timer.Update(Time.deltaTime);
    }

    private void DayStarted()
    {
        // Counts only days that start with no imps; hiring one stops the countdown but does not
        // reset it.
        if (Managers.Objects.CreatureManager.Imps.Count <= 0)
        {
            daysToRemind--;
        }
    }

    protected override bool ShouldShowReminder()
    {
        // Also requires the population cap to be below CurrentMaxPopulation.
        return (Managers.Player.CavePopulationCap < Managers.Player.CurrentMaxPopulation
            && daysToRemind <= 0
            && Managers.Objects.QuestManager.ActualQuestIndex >= firstRemindingQuestIndex
            && Managers.Objects.CreatureManager.Imps.Count <= 0);
    }

    protected override void ReminderShown()
    {
        timer.ResetTime();
        timer.Active = true;

        // bring in panel and refresh tab

        panelManager.BringIn(panelWithImp);
        // The panel is brought in on every show, together with the arrow.
        Managers.Gui.RefreshTab3();
    }

    protected override void ReminderHidden()
    {
        timer.Active = false;
    }

    private void TimerDone()
    {
        // With defaults the next reminder needs two qualifying days.
        daysToRemind = noImpRemindingFrequency;
        HideReminder();
    }
}
