using UnityEngine;

public class CinematicsEngine : MonoBehaviour, ICinematicsContext
{

    public Vector3 diaryPosition;
    private GameObject actualDiary;

    public SpriteText subtitlesObject;
    private string actualSubtitles;

    /// <summary>
    /// Played strictly by array index, so the editor order is the playback order; the last entry is
    /// the one SkipCinematics jumps to.
    /// </summary>
    public AbstractCinematicsEvent[] events; // events must be in the right order => setup in editor
    private ICinematicsEvent actualEvent; // active event
    private Timer eventTimer; // event timer
    /// <summary>
    /// -1 means no active event, so ActivateNextEvent starts from index 0.
    /// </summary>
    private int actualEventIndex = -1;

    public GameObject Diary
    {
        get { return actualDiary; }
        set
        {
            // Only one diary exists at a time: replacing or clearing it destroys the previous
            // object.
            if (actualDiary != null)
            {
                Destroy(actualDiary);
            }

            actualDiary = value;

            if (actualDiary != null)
            {
                actualDiary.transform.parent = this.transform;
                actualDiary.transform.localPosition = diaryPosition;
            }
        }
    }

    public string Subtitles
    {
        get { return actualSubtitles; }
        set
        {
            // Cleared first so a null or empty key leaves the text blank instead of showing the
            // previous subtitles.
            subtitlesObject.Text = string.Empty;
            actualSubtitles = value;

            if ((actualSubtitles != null) && (!actualSubtitles.Equals(string.Empty)))
            {
                Languages.Instance.SimpleLocalization(subtitlesObject, actualSubtitles);
            }
        }
    }

    void Awake()
    {
        eventTimer = new Timer();
        // AutoOff stops the timer once it fires, so each event ends only once until the next
        // activation rearms it.
        eventTimer.AutoOff = true;
        eventTimer.TimeIsUpEvent += this.EventDone;
        eventTimer.Active = false;
    }

    private void EventDone()
    {
        ActivateNextEvent();
    }

    public void StartCinematics()
    {
        ActivateCinematicsEvent(0);
    }

    void Update()
    {
        eventTimer.Update(Time.deltaTime);

        if (actualEvent != null)
        {
            actualEvent.OnUpdate(Time.deltaTime, this);
        }
    }

    private void ActivateCinematicsEvent(int index)
    {
        // A negative index is not checked here; callers pass 0, the next index, or the last index.
        if (index >= events.Length)
        {
            Debug.LogError("Index of ICinematicsEvent is out of bounds! Index: " + index + ", Number of events: " + events.Length);
            return;
        }

        actualEventIndex = index;
        actualEvent = events[actualEventIndex];
        actualEvent.OnActive(this);
        eventTimer.Time = actualEvent.Duration;
        eventTimer.Active = true;
    }

    private void DeactivateActualCinematicsEvent()
    {
        if (actualEvent != null)
        {
            actualEventIndex = -1;
            actualEvent.OnDeactive(this);
            eventTimer.Time = 0f;
            eventTimer.Active = false;
        }
    }

    public void ActivateNextEvent()
    {
        // Read before deactivation, since deactivating resets actualEventIndex to -1.
        int nextIndex = actualEventIndex + 1;
        DeactivateActualCinematicsEvent();
        if (nextIndex < events.Length)
        {
            ActivateCinematicsEvent(nextIndex);
        }
    }

    public void SkipCinematics()
    {
        DeactivateActualCinematicsEvent();
        // Jumps straight to the last event, which still runs its full duration; with an empty
        // events array this index is -1.
        ActivateCinematicsEvent(events.Length - 1);
    }
}
