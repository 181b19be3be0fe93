using UnityEngine;

/// <summary>
/// A reminder that recommands increasing the cave population by throwing an arrow at the evening on the gates of the cave.
/// </summary>
public class CaveEmptyReminder : AbstractNightArrowReminder {

    private int daysToRemind;
    /// <summary>
    /// The amount of gold a player needs to have to be reminded per needed new cave population.
    /// </summary>
    public int minMoneyPerPopulationToRemind = 20;
    /// <summary>
    /// Remind if the current cave population is at or below this factor of the max possible cave population.
    /// </summary>
    public float minCavePopulationRatioToRemind = 0.66f;
    /// <summary>
    /// Minimum cavepopulation that has to be possible at least to show a remind for it.
    /// </summary>
    public int minCaveCapacityToRemind = 6;
    /// <summary>
    /// Amount of days that has to elapse between to reminders.
    /// </summary>
    public int remindingDayFrequency = 3;
    /// <summary>
    /// Amount of seconds that a reminder should last.
    /// </summary>
    public int secondsToShow = 7;
    private Timer timer;

    protected override void OnStart()
    {
        daysToRemind = 0;

        // Separate from the base handler, which runs first and hides any arrow before this counts
        // the day.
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
        // Example: a population of 4 with a cap of 8 gives 0.5, at or below 0.66, so the day
        // counts toward the next reminder.
        float popFactor = Managers.Player.CavePopulation / (float)Managers.Player.CavePopulationCap;
        if (Managers.Player.CavePopulationCap >= minCaveCapacityToRemind 
            && popFactor <= minCavePopulationRatioToRemind)
        {
            daysToRemind--;
        }
    }

    protected override bool ShouldShowReminder()
    {
        float popFactor = Managers.Player.CavePopulation / (float)Managers.Player.CavePopulationCap;
        // Scales with the current population: a population of 4 needs 80 gold with defaults.
        int wantedMoney = minMoneyPerPopulationToRemind * Managers.Player.CavePopulation;

        // A cap of zero makes the ratio non-finite, but the cap check then fails, so no reminder
        // is shown.
        return (daysToRemind <= 0 
            && Managers.Player.CavePopulationCap >= minCaveCapacityToRemind 
            && popFactor <= minCavePopulationRatioToRemind
            && Managers.Player.Money >= wantedMoney );
    }

    protected override void ReminderShown()
    {
        timer.ResetTime();
        timer.Active = true;
    }

    protected override void ReminderHidden()
    {
        timer.Active = false;
    }

    private void TimerDone()
    {
        // With defaults three qualifying days must pass before the arrow can return.
        daysToRemind = remindingDayFrequency;
        HideReminder();
    }
}
