/*
 * Drives the story map: entering chapters 1 to 4 and confirming chapter replays. Entering a cave
 * fires the cave's PlayMaker event and fades the music out. After zoomFadeTime seconds it loads
 * either the saved game or the cave scene. Replay stores the chosen chapter, disables
 * GUIMapManager and shows a confirmation board. OK wipes that chapter's save data, writes the save
 * and raises CaveChangedEvent through TriggerCaveChanged.
 */
using System.Collections;
using UnityEngine;

public class MapManager : MonoBehaviour
{
	public GameObject reallyReplayPrefab;
	
	private GameObject reallyReplayObject;
	
	public PlayMakerFSM fsm1;
	public PlayMakerFSM fsm2;
	public PlayMakerFSM fsm3;
	public PlayMakerFSM fsm4;
	
	private int chapterIndexToReplay;
	
	/// <summary>
	/// Seconds between firing the cave event and loading the level. The music fade lasts one second
	/// longer, for example 2 seconds with the default of 1.0.
	/// </summary>
	public float zoomFadeTime = 1.0f;
	public string cave1Name = "Cave";
	public string cave2Name = "Cave2";
	public string cave3Name = "Cave3";
	public string cave4Name = "Cave4";
	
	public delegate void CaveChangedHandler(int index);
	public event CaveChangedHandler CaveChangedEvent;
	
	
	// Singleton
	private static MapManager instance = null;	
	public static MapManager Instance 
	{
    	get 
    	{
        	if (instance == null) 
			{
				instance = FindObjectOfType(typeof(MapManager)) as MapManager;
				
				if (instance == null) 
				{
					if (Application.isEditor && !Application.isPlaying)
					{
						Debug.LogError("Could not locate a MapManager object. You have to have exactly one MapManager in the scene.");
					}
					var go = new GameObject();
					go.name = "MapManager";
					instance = go.AddComponent(typeof(MapManager)) as MapManager;
				}
			}
        	return instance;
    	}
	}
	
	/// <summary>
	/// Public so other code can make subscribers reread a cave's save data. With no subscribers,
	/// the null check skips the call.
	/// </summary>
	public void TriggerCaveChanged(int index)
	{
		if (CaveChangedEvent != null)
		{
			CaveChangedEvent(index);
		}
	}
	
	private void GoToCave(int index)
	{
		StartCoroutine(GoToCaveCoroutine(index));
		// Runs alongside the zoom coroutine rather than after it, so the fade starts together with
		// the zoom.
		StartCoroutine(AudioSourceExtension.FadeAudio(AudioMapManager.GetInstance().Music, (zoomFadeTime+1), AudioSourceExtension.Fade.OUT, Settings.Instance.MusicVolume));
	}
	
	private IEnumerator GoToCaveCoroutine(int index)
	{
		var fsm = GetCaveFSM(index);
		fsm.Fsm.Event("GO_CAVE_GO");
		
		yield return new WaitForSeconds(zoomFadeTime);
		
		// A cave marked as in progress resumes through GameUtils.LoadGameChapter. Otherwise its
		// scene is loaded by name.
		if (SaveDataContainer.Instance.IsInCave(index))
		{
			GameUtils.LoadGameChapter(index);
		}
		else
		{
			Application.LoadLevel(GetCaveName(index));
		}
	}
	
	public void GoToCave1()
	{	
		GoToCave(1);
	}
	
	public void GoToCave2()
	{	
		GoToCave(2);
	}
	
	public void GoToCave3()
	{	
		GoToCave(3);
	}
	
	public void GoToCave4()
	{	
		GoToCave(4);
	}
	
	public void GoToLastCave() 
	{
		// LastCave may be 0, which both GetCaveFSM and GetCaveName treat as the first cave.
		GoToCave(SaveDataContainer.Instance.LastCave);
	}
	
	private PlayMakerFSM GetCaveFSM(int index)
	{
		switch (index)
		{
		// Indices outside 0 to 4 log a warning and fall back to the first cave's state machine.
		case 0:
			return fsm1;
		case 1:
			return fsm1;
		case 2:
			return fsm2;
		case 3:
			return fsm3;
		case 4:
			return fsm4;
		default:
			Debug.LogWarning("Unknown Cave index: " + index);
			return fsm1;
		}
	}
	
	private string GetCaveName(int index)
	{
		switch (index)
		{
		case 0:
			return cave1Name;
		case 1:
			return cave1Name;
		case 2:
			return cave2Name;
		case 3:
			return cave3Name;
		case 4:
			return cave4Name;
		default:
			Debug.LogWarning("Unknown Cave index: " + index + ". Entering Cave1.");
			return cave1Name;
		}
	}
	
	// ReplayButtons
	public void ReplayChapter1()
	{
		chapterIndexToReplay = 1;
		ShowReallyReplayBoard();
	}
	
	public void ReplayChapter2()
	{
		chapterIndexToReplay = 2;
		ShowReallyReplayBoard();
	}
	
	public void ReplayChapter3()
	{
		chapterIndexToReplay = 3;
		ShowReallyReplayBoard();
	}
	
	public void ReplayChapter4()
	{
		chapterIndexToReplay = 4;
		ShowReallyReplayBoard();
	}
	
	private void ShowReallyReplayBoard()
	{
		GUIMapManager.Instance.DisableGUI();
		
		reallyReplayObject = (GameObject)Instantiate(reallyReplayPrefab);
		
		var okbutton = reallyReplayObject.transform.FindChild("ReplayBoard/@OKButton").gameObject;
		okbutton.GetComponent<ObjectClickedScript>().ObjectClicked += OKReplay;
		okbutton.GetComponent<UIButton>().soundOnClick = AudioMapManager.GetInstance().click;
		okbutton.GetComponent<UIButton>().soundOnOver = AudioMapManager.GetInstance().hover;
		
		var cancelButton = reallyReplayObject.transform.FindChild("ReplayBoard/@CancelButton").gameObject;
		cancelButton.GetComponent<ObjectClickedScript>().ObjectClicked += CancelReplay;
		cancelButton.GetComponent<UIButton>().soundOnClick = AudioMapManager.GetInstance().click;
		cancelButton.GetComponent<UIButton>().soundOnOver = AudioMapManager.GetInstance().hover;
	}
	
	private void CancelReplay()
	{
		Destroy(reallyReplayObject);
		GUIMapManager.Instance.EnableGUI();
	}
	
	private void OKReplay()
	{
		Destroy(reallyReplayObject);
		GUIMapManager.Instance.EnableGUI();
		ReplayChapter(chapterIndexToReplay);
	}
	
	private void ReplayChapter(int index)
	{
		// Clears every per-chapter value, including finished state, finishing days, progress and
		// expert stars, so the chapter starts from zero.
		SaveDataContainer.Instance.SetCaveFinished(index, false);
		SaveDataContainer.Instance.SetDaysToFinishCave(index, 0);
		SaveDataContainer.Instance.SetInCave(index, false);
		SaveDataContainer.Instance.SetDaysElapsedInCave(index,0);
		SaveDataContainer.Instance.SetDayInCave(index, false);
		SaveDataContainer.Instance.SetProgressInCave(index, 0);
		SaveDataContainer.Instance.SetExpertStarsCave(index, 0);
		
		// The reset is written to the active profile immediately through the container's
		// GameDataSaver, before listeners are notified.
		var saver = SaveDataContainer.Instance.GetComponent<GameDataSaver>();
		saver.Save(SaveGameMaster.GetActiveProfile(),0, "");
  
		TriggerCaveChanged(index);
	}
	
}
