/*
 * Handles the free map's cave entry and replay flow for caves 11 to 14. Entering a cave resumes
 * the saved game if the save marks that cave as in progress; otherwise it loads the cave's scene
 * by name. Replay stores the chosen index, disables the map GUI and shows a confirmation board. OK
 * resets that cave's in-progress state and raises CaveChangedEvent so subscribers refresh, while
 * Cancel only closes the board.
 */
using UnityEngine;

public class MapFreeManager : MonoBehaviour
{
	public GameObject reallyReplayPrefab;
	
	private GameObject reallyReplayObject;
	
	/// <summary>
	/// A ReplayCaveNN method sets this before the board opens, and OKReplay reads it, so it holds
	/// the cave the confirmation refers to.
	/// </summary>
	private int chapterIndexToReplay;
	
	public string cave1Name = "CaveFree";
	public string cave2Name = "Cave2Free";
	public string cave3Name = "Cave3Free";
	public string cave4Name = "Cave4Free";
	
	public delegate void CaveChangedHandler(int index);
	public event CaveChangedHandler CaveChangedEvent;
	
	
	// Singleton
	private static MapFreeManager instance = null;	
	public static MapFreeManager Instance 
	{
    	get 
    	{
        	if (instance == null) 
			{
				instance = FindObjectOfType(typeof(MapFreeManager)) as MapFreeManager;
				
				if (instance == null) 
				{
					if (Application.isEditor && !Application.isPlaying)
					{
						Debug.LogError("Could not locate a MapFreeManager object. You have to have exactly one MapFreeManager in the scene.");
					}
					var go = new GameObject();
					go.name = "MapFreeManager";
					instance = go.AddComponent(typeof(MapFreeManager)) as MapFreeManager;
				}
			}
        	return instance;
    	}
	}
	
	private void GoToCave(int index)
	{
		if (SaveDataContainer.Instance.IsInCave(index))
		{
			GameUtils.LoadGameChapter(index);
		}
		else
		{
			Application.LoadLevel(GetCaveName(index));
		}
	}
	
	public void GoToCave11()
	{	
		GoToCave(11);
	}
	
	public void GoToCave12()
	{	
		GoToCave(12);
	}
	
	public void GoToCave13()
	{	
		GoToCave(13);
	}
	
	public void GoToCave14()
	{	
		GoToCave(14);
	}
	
	private string GetCaveName(int index)
	{
		switch (index)
		{
		// Index 10 and any unknown index both map to the first cave's scene. For example,
		// GetCaveName(15) logs a warning and returns cave1Name.
		case 10:
			return cave1Name;
		case 11:
			return cave1Name;
		case 12:
			return cave2Name;
		case 13:
			return cave3Name;
		case 14:
			return cave4Name;
		default:
			Debug.LogWarning("Unknown Cave index: " + index + ". Entering Cave1.");
			return cave1Name;
		}
	}
	
	// ReplayButtons
	public void ReplayCave11()
	{
		chapterIndexToReplay = 11;
		ShowReallyReplayBoard();
	}
	
	public void ReplayCave12()
	{
		chapterIndexToReplay = 12;
		ShowReallyReplayBoard();
	}
	
	public void ReplayCave13()
	{
		chapterIndexToReplay = 13;
		ShowReallyReplayBoard();
	}
	
	public void ReplayCave14()
	{
		chapterIndexToReplay = 14;
		ShowReallyReplayBoard();
	}
	
	private void ShowReallyReplayBoard()
	{
		GUIMapFreeManager.Instance.DisableGUI();
		
		reallyReplayObject = (GameObject)Instantiate(reallyReplayPrefab);
		
		// The board's buttons are found by path inside the prefab instance. Handlers are attached
		// to each new instance, and either handler destroys that instance.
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
		GUIMapFreeManager.Instance.EnableGUI();
	}
	
	private void OKReplay()
	{
		Destroy(reallyReplayObject);
		GUIMapFreeManager.Instance.EnableGUI();
		ReplayChapter(chapterIndexToReplay);
	}
	
	private void ReplayChapter(int index)
	{
		// Resets the in-cave flag, the elapsed days and the day flag. Unlike the story map's
		// reset, it touches no finished state or stars and makes no save call.
		SaveDataContainer.Instance.SetInCave(index, false);
		SaveDataContainer.Instance.SetDaysElapsedInCave(index,0);
		SaveDataContainer.Instance.SetDayInCave(index, false);

		if (CaveChangedEvent != null)
		{
			CaveChangedEvent(index);
		}
	}
	
}
