/*
 * Launches the school on certain nights and switches cameras between the cave and the school. At
 * each night start, if it is Sunday and the day is at least firstSchoolDay, SchoolIsAboutToLaunch
 * is raised with the current lecture. Unless a listener has postponed it through PostponeSchool,
 * the school is then prepared and shown. SwapToCave switches the cameras back, refreshes the food
 * racks and sends the cave event. Both swaps raise Swap with whether the destination is the cave.
 */
using UnityEngine;

public class CaveSchoolSwapManager : MonoBehaviour
{
    public delegate void SwapHandler(bool toCave);
    public delegate void SchoolManagerHandler(int lecture);

    private static CaveSchoolSwapManager instance = null;

    public PlayMakerFSM[] fsms;
    private bool schoolPostponed;
    public School school;
    private bool firstSchoolEnter = true;
    public string toCaveEventName = "GOING_TO_CAVE";
    public string toSchoolEventName = "GOING_TO_SCHOOL";
    public int firstSchoolDay = 7;

    public event SwapHandler Swap;
    public event SchoolManagerHandler SchoolIsAboutToLaunch;

    public static CaveSchoolSwapManager GetInstance()
    {
        if (instance == null)
        {
            instance = FindObjectOfType(typeof(CaveSchoolSwapManager)) as CaveSchoolSwapManager;
            if (instance == null)
            {
                Debug.LogError("No CaveSchoolSwapManager found!");
            }
        }
        return instance;
    }

    void Start()
    {
        Managers.Objects.CaveGameManager.NightStarted += NightStarted;
    }

    private void NightStarted()
    {
        if (Managers.Gui.dayCounter.IsSunday() && Managers.Gui.dayCounter.Day >= firstSchoolDay)
        {
            if (SchoolIsAboutToLaunch != null)
            {
                // Listeners run before the postpone check, so one can call PostponeSchool(true)
                // here to hold back this launch.
                SchoolIsAboutToLaunch(school.Lecture);
            }
            if (!schoolPostponed)
            {
                LaunchSchool();
            }
        }
        // Runs on every night start, whether or not a school launches.
        school.MakeSchoolCurrentlyNotRestored();
    }

    public void PostponeSchool(bool postpone)
    {
        schoolPostponed = postpone;
    }

    private void LaunchSchool()
    {
        PrepareSchool();
        SwapToSchool();
        // The shop is turned on whenever the school launches from a night start.
        Managers.Player.ShopEnabled = true;
    }

    public void PrepareSchool()
    {
        school.PrepareSchool();
    }

    public void SwapToSchool()
    {
        // Clears any postponement, so a stale flag cannot suppress the next Sunday's launch.
        schoolPostponed = false;
        ChangeCameras(false);
        if (firstSchoolEnter && !SaveGameManager.instance.RestoredGame && Managers.Gui.dayCounter.Day >= 0)
        {
            firstSchoolEnter = false;
        }
        Managers.Audio.Fire.Play();
        SendEventToFsms(toSchoolEventName);

        if (Swap != null)
        {
            Swap(false);
        }
    }

    public void SwapToCave()
    {
        ChangeCameras(true);
        Managers.Audio.Fire.Stop();
        RefreshFoodRacks();
        SendEventToFsms(toCaveEventName);

        if (Swap != null)
        {
            Swap(true);
        }
    }

    private void ChangeCameras(bool toCave)
    {
        Managers.Objects.CaveCamera.enabled = toCave;
        Managers.Objects.NightCamera.enabled = toCave;
        Managers.Objects.GUICamera.enabled = toCave;
        // The jewelery camera is switched off in both directions.
        Managers.Objects.JeweleryCamera.enabled = false;
        Managers.Objects.SchoolCamera.enabled = !toCave;
        UIManager.instance.uiCameras[0].camera = toCave ? Managers.Objects.GUICamera : Managers.Objects.SchoolCamera;
    }

    private void SendEventToFsms(string eventName)
    {
        foreach (PlayMakerFSM fsm in fsms)
        {
            fsm.Fsm.Event(eventName);
        }
    }

    private void RefreshFoodRacks()
    {
        foreach (FoodRack rack in Managers.Objects.Racks.GetComponentsInChildren<FoodRack>())
        {
            rack.RefreshLevel();
        }
    }
}
