using UnityEngine;


/// <summary>
/// A reminder to cast a spell.
/// </summary>
public class CastSpellReminder : AbstractDayArrowReminder {
    /// <summary>
    /// Index of quest that triggers the reminder.
    /// </summary>
    public int firstRemindingQuestIndex = 1;
    private int daysToRemind;
    /// <summary>
    /// Reminding frequency indicating the amount of days that will be left till the next reminder message appears.
    /// </summary>
    public int castSpellRemindingFrequency = 1;
    /// <summary>
    /// Needed manapoolings until the arrow appears.
    /// </summary>
    public int manaCountToRemind = 6;
    /// <summary>
    /// Amount of seconds the arrow reminder should last.
    /// </summary>
    public int secondsToShow = 7;
    private Timer timer;

    protected override void OnStart()
    {   
        daysToRemind = 0;
        // Separate from the base class's private NightStarted; both run, the base one first.
        Managers.Objects.CaveGameManager.NightStarted += NightStarted;

        // Created in Start, which Unity runs before this component's first Update, so Update never
        // sees a null timer.
        timer = new Timer();
        timer.Time = secondsToShow;
        timer.AutoOff = true;
        timer.TimeIsUpEvent += TimerDone;
        timer.Active = false;

        // add mana changed listener so that we reset remaining days if player casted a spell
        Managers.Player.ManaChanged += this.ResetRemainingDays;
    }

    void Update()
    {
        timer.Update(Time.deltaTime);
    }

    /// <summary>
    /// Resets the remining until a reminder action on night start.
    /// </summary>
    private void NightStarted()
    {
        // Counts down only on nights with enough mana or full trees; the count may drop below
        // zero, which the <= 0 check accepts.
        if (Managers.Player.Mana >= manaCountToRemind || Managers.Mana.AreAllManaTreesFull())
        {
            daysToRemind--;
        }
    }

    /// <summary>
    /// Defines whether a reminder should be show or not depening on mana and reminder configurations.
    /// </summary>
    protected override bool ShouldShowReminder()
    {
        // Checked at day start. Example with frequency 1: after a reminder ends, one qualifying
        // night brings the count back to 0 and the next day can show it again.
        return (daysToRemind <= 0
            && Managers.Objects.QuestManager.ActualQuestIndex >= firstRemindingQuestIndex
            && (Managers.Player.Mana >= manaCountToRemind || Managers.Mana.AreAllManaTreesFull()));
    }

    /// <summary>
    /// Starts the timer and adds listeners.
    /// </summary>
    protected override void ReminderShown()
    {
        timer.ResetTime();
        timer.Active = true;
        Managers.Player.ManaChanged += ManaChanged;
    }

    /// <summary>
    /// Deactivates timer and removes listeners. Might be obsolete because reminder is decativated on time end too. But who cares.
    /// </summary>
    protected override void ReminderHidden()
    {
        timer.Active = false;
        Managers.Player.ManaChanged -= ManaChanged;
    }

    /// <summary>
    /// Hides the reminder and fesets the counter as the reminder time is over.
    /// </summary>
    private void TimerDone()
    {
        daysToRemind = castSpellRemindingFrequency;
        HideReminder();
    }

    /// <summary>
    /// Stops showing the reminder if a specific mana amount has been reached.
    /// </summary>
    private void ManaChanged(int oldValue, int newValue)
    {
        // no more need to annoy player
        if (oldValue > newValue)
        {
            // A mana drop while the arrow shows ends it as if time ran out, restarting the delay.
            TimerDone();
        }
    }

    /// <summary>
    /// Resets the counter to remind the player to cast a spell as a spell has been castet.
    /// </summary>
    private void ResetRemainingDays(int oldValue, int newValue)
    {
        // set delay if player has casted a spell
        if (oldValue > newValue)
        {
            // Subscribed for the whole game, so any mana drop restarts the delay even when no
            // arrow is shown.
            daysToRemind = castSpellRemindingFrequency;
        }
    }
}
