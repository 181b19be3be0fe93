using UnityEngine;

/// <summary>
/// Provides the logic for arrow reminders during night.
/// </summary>
public abstract class AbstractNightArrowReminder : AbstractReminder {
    public GameObject arrowPrefab;
    private GameObject arrowObject;

    /// <summary>
    /// Implementing code decides whether the reminder should be shown or not.
    /// </summary>
    protected abstract bool ShouldShowReminder();

    /// <summary>
    /// Implementing code is called when the reminder appears.
    /// </summary>
    protected abstract void ReminderShown();

    /// <summary>
    /// Implementing code is called when the reminder will be hidden.
    /// </summary>
    protected abstract void ReminderHidden();

    void Start()
    {
        // Subscribed before OnStart, so at day start the arrow is hidden before a subclass's own
        // DayStarted handler runs.
        Managers.Objects.CaveGameManager.DayStarted += DayStarted;
        Managers.Objects.CaveGameManager.NightStarted += NightStarted;

        OnStart();
    }

    protected virtual void OnStart()
    { 
    }

    private void DayStarted()
    {
        HideReminder();
    }


    private void NightStarted()
    {
        // This handler checks only once per night start; ShouldShowReminder is not re-evaluated
        // later that night.
        if (ShouldShowReminder())
        {
            ShowMe();
        }
    }

    /// <summary>
    /// Initiate an arrow.
    /// </summary>
    public void ShowMe()
    {
        arrowObject = (GameObject)Instantiate(arrowPrefab);
        ReminderShown();
    }

    public void HideReminder()
    {
        DestroyArrow();
    }

    private void DestroyArrow()
    {
        if (arrowObject != null)
        {
            Destroy(arrowObject);
            // Runs only when an arrow exists, keeping subclass cleanup paired with ReminderShown.
            ReminderHidden();
        }
    }
}
