/*
 * Runs the day timer. Reset loads the day's length from dayTimes by the current day number, and
 * Update advances elapsed time and raises one-shot events at the halfway point and at fixed
 * offsets before the end, then TimeIsUp. The back dial turns in step with elapsed time, and it can
 * instead sweep back gradually after the time is moved. Pausing or freezing stops both time and
 * events.
 */
using UnityEngine;

public class Clock : MonoBehaviour
{
    /// <summary>
    /// Day lengths in seconds, one per day number; days past the end of the array reuse the last
    /// entry.
    /// </summary>
    public float[] dayTimes;
    public delegate void ClockHandler();
    public event ClockHandler TimeIsUp;
    public event ClockHandler HalfWayThrough;
    public event ClockHandler StopHeroes;
    public event ClockHandler FinishIsNear;
    public event ClockHandler FinishIsImmediate;
    /// <summary>
    /// Seconds before the end at which StopHeroes fires.
    /// </summary>
    public float stopHeroesTime = 15;
    public float finishIsNearTime = 4.5f;
    public float finishIsImmediateTime = 0.4f;
    public float backRotationOffset = -40f;
    public Transform back;

    public DayCounterScript dayCounter;

    /// <summary>
    /// Seconds counted since Reset; it never goes past timeToElapsed.
    /// </summary>
    private float elapsedTime = 0;
    private float timeToElapsed = 0;
    private bool done = false;
    private bool halfPassed = false;
    private bool heroesStopped = false;
    private bool finishIsNear = false;
    private bool finishIsImmediate = false;
    public PackedSprite normalFront;

    public PackedSprite frozenFront;

    private bool paused = false;
    /// <summary>
    /// Dial position during a backward sweep, counted down until it drops below elapsedTime.
    /// </summary>
    private float animatedElapsedTime = 0f;
    private bool animateBackward = false;
    private float animateBackwardSpeed = 0.05f;

    private void Start()
    {
        Reset();
        // Start leaves the clock stopped; it only runs after a later Reset.
        done = true;
        HideFrozenFront();
    }
    private void Update()
    {
        if (paused)
            return;

        if (done == false)
        {
            elapsedTime += Time.deltaTime;
            
            // Once the end is passed, only TimeIsUp fires in that frame, so if one frame jumps
            // past the end, the earlier events do not fire in that run.
            if (elapsedTime > timeToElapsed)
            {
                // Clamps to the exact end so RemainingTimeToNight returns 0 and the dial stops at
                // a full turn.
                elapsedTime = timeToElapsed;
                done = true;
                if (TimeIsUp != null)
                {
                    TimeIsUp();
                }
            }
            else
            {
                // half is passed event
                if (halfPassed == false && elapsedTime >= timeToElapsed / 2)
                {
                    halfPassed = true;
                    if (HalfWayThrough != null)
                    {
                        HalfWayThrough();
                    }
                }

                // stop hero events
                if (heroesStopped == false && elapsedTime >= (timeToElapsed - stopHeroesTime))
                {
                    heroesStopped = true;
                    if (StopHeroes != null)
                    {
                        StopHeroes();
                    }
                }

                if (finishIsNear == false && elapsedTime >= (timeToElapsed - finishIsNearTime))
                {
                    finishIsNear = true;
                    if (FinishIsNear != null)
                    {
                        FinishIsNear();
                    }
                }

                if (finishIsImmediate == false && elapsedTime >= (timeToElapsed - finishIsImmediateTime))
                {
                    finishIsImmediate = true;
                    if (FinishIsImmediate != null)
                    {
                        FinishIsImmediate();
                    }
                }
            }

            AnimateClock();
        }
    }

    private void AnimateClock()
    {
        if (animateBackward)
        {
            // Steps 0.05 each frame rather than per second, so the sweep speed depends on frame
            // rate.
            animatedElapsedTime -= animateBackwardSpeed;
            RotateBackClock(animatedElapsedTime);
            // The sweep ends as soon as it drops below the target; after that the dial follows
            // elapsedTime again.
            if (animatedElapsedTime < elapsedTime)
            {
                animateBackward = false;
            }
        }
        else
        {
            RotateBackClock(elapsedTime);
        }
    }

    private void RotateBackClock(float timeValue)
    {
        // Maps time to a full turn plus the offset: 30 s of a 60 s day gives 180 - 40 = 140
        // degrees about z.
        back.localRotation = Quaternion.AngleAxis((timeValue / timeToElapsed) * 360 + backRotationOffset, new Vector3(0, 0, 1));
    }

    public void Reset()
    {
        // Reads the length for the current day, so the day counter must already hold the new day.
        timeToElapsed = GetTime();
        done = false;
        halfPassed = false;
        heroesStopped = false;
        finishIsNear = false;
        finishIsImmediate = false;
        elapsedTime = 0;
        back.localRotation = Quaternion.AngleAxis(backRotationOffset, new Vector3(0f, 0f, 1f));
    }
    private float GetTime()
    {
        // Day 1 maps to index 0. Day 0 or lower clamps to index 0, and a day past the array clamps
        // to its last entry.
        int dayIndex = Mathf.Clamp(dayCounter.Day - 1, 0, dayTimes.Length -1);
        return dayTimes[dayIndex];
    }

    public void SetTimeAnimated(float timeToSet)
    {
        // Keeps the old time as the start of the dial sweep, while the new time takes effect at
        // once for events and remaining time.
        animatedElapsedTime = elapsedTime;
        elapsedTime = timeToSet;
        animateBackward = true;
    }
    public void ReturnTimeAnimated(float timeToReturn)
    {
        // Never goes below zero: at 20 s elapsed, returning 5 gives 15, and returning 30 gives 0.
        SetTimeAnimated(Mathf.Max(0, elapsedTime - timeToReturn));
    }

    private void ShowFrozenFront()
    {
        frozenFront.enabled = true;
        normalFront.enabled = false;
    }
    private void HideFrozenFront()
    {
        frozenFront.enabled = false;
        normalFront.enabled = true;
    }
    public void FreezeClock()
    {
        ShowFrozenFront();
        PauseClock();
    }
    public void UnfreezeClock()
    {
        HideFrozenFront();
        UnpauseClock();
    }
    public void PauseClock()
    {
        // Update returns early while paused, so no time passes and no events fire.
        paused = true;
    }
    public void UnpauseClock()
    {
        paused = false;
    }
    public float RemainingTimeToNight()
    {
        // Gives the full day length before the first frame after Reset and 0 once time is up.
        return timeToElapsed - elapsedTime;
    }
}
