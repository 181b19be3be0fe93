/// <summary>
/// Moves a float linearly from a start value to an end value at GradualChangeSpeed units per
/// second, driven by calls to Update. SetValueGradually sets up a run and raises the started event.
/// Each Update then advances the elapsed time, either by the frame time passed in or, when RealTime
/// is set, from the real-time clock read at setup. It recomputes ActualValue and raises the
/// finished event once the end is reached. A run lasts |newValue - oldValue| / GradualChangeSpeed
/// seconds.
/// </summary>
public class GradualFloatChanger
{

    public delegate void GradualFloatChangerHandler(float value);
    public event GradualFloatChangerHandler ProgressChangeStarted;
    public event GradualFloatChangerHandler ProgressChangeFinished;

    private float actualValue;
    private bool inProgress;
    private float valueStart;
    private float valueEnd;
    private float valueDiff;
    private float gradualChangeSpeed = 1.0f;
    private float timeStart;
    private float elapsedTime;
    private bool realTime = false;

    private void TriggerChangeStarted(float value)
    {
        if (ProgressChangeStarted != null)
        {
            ProgressChangeStarted(value);
        }
    }

    private void TriggerChangeFinished(float value)
    {
        if (ProgressChangeFinished != null)
        {
            ProgressChangeFinished(value);
        }
    }

    public float GradualChangeSpeed
    {
        set { gradualChangeSpeed = value; }
        get { return gradualChangeSpeed; }
    }

    public float ActualValue
    {
        get { return actualValue; }
    }

    public bool InProgress
    {
        get { return inProgress; }
    }

    public bool RealTime
    {
        set { realTime = value; }
        get { return realTime; }
    }

    public void SetValueGradually(float oldValue, float newValue)
    {
        actualValue = oldValue;
        valueStart = oldValue;
        valueEnd = newValue;
        // The absolute difference sets the duration. The direction comes back in through the
        // signed difference when the value is computed.
        valueDiff = valueEnd - valueStart;
        if (valueDiff < 0f)
        {
            valueDiff *= -1f;
        }
        // Equal old and new values start no run and raise no event, but ActualValue is still set
        // to oldValue.
        if (valueDiff > 0)
        {
            // The start time is taken even when RealTime is off, so turning RealTime on mid-run
            // measures from this moment.
            timeStart = UnityEngine.Time.realtimeSinceStartup;
            elapsedTime = 0f;
            inProgress = true;
            TriggerChangeStarted(valueStart);
        }
    }

    public void Update(float tpf)
    {
        if (inProgress)
        {
            if (RealTime)
            {
                elapsedTime = UnityEngine.Time.realtimeSinceStartup - timeStart;
            }
            else
            {
                elapsedTime += tpf;
            }
            // Example: from 2 to 10 at speed 4, valueDiff is 8, so after 1 s progress is 0.5 and
            // ActualValue is 6. The run ends at 2 s.
            float progress = elapsedTime * gradualChangeSpeed / valueDiff;
            // Clamping makes the last value exactly valueEnd and lets the equality test below end
            // the run.
            if (progress > 1.0f)
            {
                progress = 1.0f;
            }
            actualValue = valueStart + (valueEnd - valueStart) * progress;
            if (progress == 1f)
            {
                inProgress = false;
                TriggerChangeFinished(valueEnd);
            }
        }
    }

}
