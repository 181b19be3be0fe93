using UnityEngine;

/// <summary>
/// An abstract reminder that shows an arrow during day.
/// </summary>
public abstract class AbstractDayArrowReminder : AbstractReminder {
    public GameObject arrowPrefab;
    private GameObject arrowObject;

    /// <summary>
    /// Implementing code decides if the reminder should be shown.
    /// </summary>
    protected abstract bool ShouldShowReminder();

    /// <summary>
    /// Implementing code is called when the reminder is shown.
    /// </summary>
    protected abstract void ReminderShown();

    /// <summary>
    /// Implementing code is called when the reminder is hidden.
    /// </summary>
    protected abstract void ReminderHidden();

    void Start()
    {
        // Subscribed before OnStart, so for the same event these handlers run before any a
        // subclass adds there.
        Managers.Objects.CaveGameManager.DayStarted += DayStarted;
        Managers.Objects.CaveGameManager.NightStarted += NightStarted;

        OnStart();
    }

    /// <summary>
    /// Traces arrow removing events outside this class.
    /// </summary>
    protected virtual void OnStart()
    { 
    }

    private void NightStarted()
    {
        DestroyArrow();
    }

    private void DayStarted()
    {
        if (ShouldShowReminder())
        {
            ShowMe();
        }
    }

    /// <summary>
    /// Instantiaters a day arrow.
    /// </summary>
    public void ShowMe()
    {
        // Each show creates a new arrow instance.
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
            // Runs only when an arrow exists, so subclass cleanup stays paired with ReminderShown
            // and hiding without an arrow does nothing.
            ReminderHidden();
        }
    }
}
