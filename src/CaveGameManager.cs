/*
 * Runs a cave level's day and night cycle and records its progress. In timer-driven mode, clock
 * events start dusk, play the day-ending sound and start night; otherwise the clock running out
 * only enables night in the GUI. Night and day each run a coroutine that flips the flag, notifies
 * the other managers, waits a frame, writes the cave's state to SaveDataContainer, saves on even
 * days, corrects tree positions, and then raises NightStarted or DayStarted. ChapterDone records
 * completion, saves and loads the next scene.
 */
using UnityEngine;
using System.Collections;

public class CaveGameManager : MonoBehaviour
{
    public delegate void DayNightHandler();

    private static CaveGameManager instance = null;

    /// <summary>
    /// Flipped at the start of each coroutine, so IsDay shows the new phase before any manager is
    /// notified.
    /// </summary>
    private bool isDay = true;
    public bool lastChapter = false;
    public bool timerDriven = true;
    public int thisCaveIndex = 1;
    public int nextCaveIndex = 2;
    public string nextSceneName = "cinematicsName";

    public event DayNightHandler DayStarted;
    public event DayNightHandler NightStarted;

    public static CaveGameManager GetInstance()
    {
        if (instance == null)
        {
            instance = FindObjectOfType(typeof(CaveGameManager)) as CaveGameManager;
            if (instance == null)
            {
                Debug.LogError("No CaveGameManager found!");
            }
        }
        return instance;
    }

    public bool IsDay { get { return isDay; } }
    public bool IsNight { get { return !isDay; } }

    void Start()
    {
        if (timerDriven)
        {
            Managers.Gui.clock.TimeIsUp += new Clock.ClockHandler(StartNight);
            Managers.Gui.clock.HalfWayThrough += new Clock.ClockHandler(StartDusk);
			Managers.Gui.clock.FinishIsNear += new Clock.ClockHandler(FinishIsNear);
        }
        else
        {
            // In this mode StartNight is not hooked to the clock, so night starts only when other
            // code calls it.
            Managers.Gui.clock.TimeIsUp += new Clock.ClockHandler(EnableNight);
        }
    }

	private void FinishIsNear()
	{
		Managers.Audio.DayFinishes.Play();
	}

    public void EnableNight()
    {
        Managers.Gui.NightEnabled();
    }

    public void StartNight()
    {
        StartCoroutine(StartNightCoroutine());
    }

    private IEnumerator StartNightCoroutine()
    {
        isDay = false;

        Managers.Audio.NightFall.Play();
        Managers.Gui.NightStarted();
        Debris.MakeAllDebrisesNonHoverable();
        Managers.Objects.DragonManager.NightStarted();
        Managers.Objects.CreatureManager.NightStarted();
		// HeroManager is null-checked here, while the other managers are called without a check.
		if ( Managers.Objects.HeroManager != null ) {
        	Managers.Objects.HeroManager.NightStarted();
		}
        Managers.Food.Clear();
        Managers.Objects.SweepingFloor.GetComponent<SweepingFloorScript>().Sweep();
        
        if (Managers.Objects.Chef != null)
        {
            Managers.Objects.Chef.Sleep();
        }

        // The per-night counters reset at every night start. NoDragonDeathInDays goes up by one on
        // each night start here.
        Managers.Objects.Achievements.GemsUsedInNight = 0;
        Managers.Objects.Achievements.MoneyEarnedInNight = 0;
        
        Managers.Objects.Achievements.NoDragonDeathInDays++;
        CursorManager.Instance.ShowDefaultCursor();

        // The save-data writes, correction and event run one frame later than the immediate
        // changes above.
        yield return 0;

        SaveDataContainer.Instance.SetInCave(thisCaveIndex, true);
        SaveDataContainer.Instance.SetDayInCave(thisCaveIndex, false);
        SaveDataContainer.Instance.SetDaysElapsedInCave(thisCaveIndex, Managers.Gui.dayCounter.Day);

        // Saves only on even day numbers: day 4 saves and day 5 does not. The cave state in
        // SaveDataContainer is still updated every time.
        if (Managers.Gui.dayCounter.Day % 2 == 0)
        {
            SaveGame();
        }

        Managers.Objects.Corrector.Correct();

        if (NightStarted != null)
        {
            NightStarted();
        }
    }

    public void StartDay()
    {
        StartCoroutine(StartDayCoroutine());
    }

    private IEnumerator StartDayCoroutine()
    {
        isDay = true;

        Managers.Audio.Sunrise.Play();
        // Starting the day leaves edit mode. If that raises EditModeExited, BuyingManager's
        // handler cancels any purchase in progress.
        Managers.Objects.EditManager.ExitEditMode();
        Managers.Gui.DayStarted();
        Debris.MakeAllDebrisesHoverable();
        Managers.Objects.DragonManager.DayStarted();
		if ( Managers.Objects.HeroManager != null ) {
        	Managers.Objects.HeroManager.DayStarted();
		}
        Managers.Objects.CreatureManager.DayStarted();
        
        if (Managers.Objects.Chef != null)
        {
            Managers.Objects.Chef.WakeUp();
        }

        CursorManager.Instance.ShowDefaultCursor();

        yield return 0;

        SaveDataContainer.Instance.SetInCave(thisCaveIndex, true);
        SaveDataContainer.Instance.SetDayInCave(thisCaveIndex, true);
        SaveDataContainer.Instance.SetDaysElapsedInCave(thisCaveIndex, Managers.Gui.dayCounter.Day);

        if (Managers.Gui.dayCounter.Day % 2 == 0)
        {
            SaveGame();
        }

        Managers.Objects.Corrector.Correct();

        if (DayStarted != null)
        {
            DayStarted();
        }
    }

    private void StartDusk()
    {
        Managers.Gui.DuskStarted();
    }

    public void SetProgressInCave(float progress)
    {
        SaveDataContainer.Instance.SetProgressInCave(thisCaveIndex, progress);
    }

    public void SaveGame()
    {
        GameUtils.SaveGameChapter(thisCaveIndex);
    }

    public bool IsThisCaveFinished()
    {
        return SaveDataContainer.Instance.CaveFinished(thisCaveIndex);
    }

    public void ChapterDone()
    {
        StartCoroutine(ChapterDoneCoroutine());
    }

    private IEnumerator ChapterDoneCoroutine()
    {
        // LastCave is only ever raised. Finishing cave 1 while LastCave is 3 keeps it at 3.
        if (nextCaveIndex > SaveDataContainer.Instance.LastCave)
        {
            SaveDataContainer.Instance.LastCave = nextCaveIndex;
        }
        SaveDataContainer.Instance.SetCaveFinished(thisCaveIndex, true);
        SaveDataContainer.Instance.SetDaysToFinishCave(thisCaveIndex, Managers.Gui.dayCounter.Day);

        if (lastChapter)
        {
            Managers.Objects.Achievements.GameCompleted = true;
            // The extra 3-second wait happens only for the last chapter. Every chapter then waits
            // 0.2 s after saving before the scene loads.
            yield return new WaitForSeconds(3f);
        }

        SaveGame();

        yield return new WaitForSeconds(0.2f);

        Application.LoadLevel(nextSceneName);
    }
}
