/*
 * Drives the unlimited-mode cave map, where per-cave buttons either enter a cave or open a board
 * that asks whether to replay it. GoToCave resumes a cave that the save data marks as entered, and
 * otherwise loads that cave's scene by name. A replay request stores the chapter index, disables
 * the map GUI and spawns the board. OK and Cancel both destroy the board and re-enable the GUI.
 * Only OK then resets the cave's save entries and raises CaveChangedEvent so listeners can
 * refresh.
 */
using UnityEngine;

public class MapUnlimitedManager : MonoBehaviour {

	public GameObject reallyReplayPrefab;

	public delegate void CaveChangedHandler( int index );
	/// <summary>
	/// Raised with the chapter index after a replay reset; it is not raised when there are no
	/// subscribers.
	/// </summary>
	public event CaveChangedHandler CaveChangedEvent;
	
	private static MapUnlimitedManager instance = null;
	
	/// <summary>
	/// Finds the single scene instance on first use. If none exists, it creates a new GameObject
	/// carrying the component, so callers still get a manager. The error is logged only when the
	/// editor is not in play mode.
	/// </summary>
	public static MapUnlimitedManager Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType( typeof( MapUnlimitedManager ) ) as MapUnlimitedManager;
				if ( instance == null ) {
					if ( Application.isEditor && !Application.isPlaying ) {
						Debug.LogError( "Could not locate a MapUnlimitedManager object. You have to have exactly one MapUnlimitedManager in the scene." );
					}
					GameObject go = new GameObject();
					go.name = "MapUnlimitedManager";
					instance = go.AddComponent( typeof( MapUnlimitedManager ) ) as MapUnlimitedManager;
				}
			}
			
			return instance;
		}
	}
	
	public string cave1Name = "CaveUnlimited";
	
	public string cave2Name = "Cave2Unlimited";
	
	public string cave3Name = "Cave3Unlimited";
	
	public string cave4Name = "Cave4Unlimited";
	
	
	private GameObject reallyReplayObject;
	
	/// <summary>
	/// The ReplayCaveNN methods set this before the board is shown, and OKReplay reads it later, so
	/// it must be assigned first.
	/// </summary>
	private int chapterIndexToReplay;
	
	
	private void GoToCave( int index ) {
		if ( SaveDataContainer.Instance.IsInCave( index ) ) {
			GameUtils.LoadGameChapter( index );
		} else {
			Application.LoadLevel( GetCaveName(index) );
		}
	}
	
	public void GoToCave21() {
		GoToCave(21);
	}
	
	public void GoToCave22() {
		GoToCave(22);
	}
	
	public void GoToCave23() {
		GoToCave(23);
	}
	
	public void GoToCave24() {
		GoToCave(24);
	}
	
	
	/// <summary>
	/// Indices 20 and 21 both give cave1Name. Any index outside 20–24 logs a warning and also falls
	/// back to cave1Name.
	/// </summary>
	private string GetCaveName( int index ) {
		switch( index ) {
		case 20: return cave1Name;
		case 21: return cave1Name;
		case 22: return cave2Name;
		case 23: return cave3Name;
		case 24: return cave4Name;
		default: Debug.LogWarning("Unknown Cave index: " + index + ". Entering Cave1."); return cave1Name;
		}
	}
	
	
	public void ReplayCave21() {
		chapterIndexToReplay = 21;
		ShowReallyReplayBoard();
	}
	
	public void ReplayCave22() {
		chapterIndexToReplay = 22;
		ShowReallyReplayBoard();
	}
	
	public void ReplayCave23() {
		chapterIndexToReplay = 23;
		ShowReallyReplayBoard();
	}
	
	public void ReplayCave24() {
		chapterIndexToReplay = 24;
		ShowReallyReplayBoard();
	}
	
	
	private void ShowReallyReplayBoard() {
		GUIMapUnlimitedManager.Instance.DisableGUI();
		
		reallyReplayObject = (GameObject) Instantiate( reallyReplayPrefab );

		// setup OK button
		GameObject okObj = reallyReplayObject.transform.FindChild("ReplayBoard/@OKButton").gameObject;
		okObj.GetComponent<ObjectClickedScript>().ObjectClicked += OKReplay;
		okObj.GetComponent<UIButton>().soundOnClick = AudioMapManager.GetInstance().click;
		okObj.GetComponent<UIButton>().soundOnOver = AudioMapManager.GetInstance().hover;

		// setup Cancel button
		GameObject cancelObj = reallyReplayObject.transform.FindChild("ReplayBoard/@CancelButton").gameObject;
		cancelObj.GetComponent<ObjectClickedScript>().ObjectClicked += CancelReplay;
		cancelObj.GetComponent<UIButton>().soundOnClick = AudioMapManager.GetInstance().click;
		cancelObj.GetComponent<UIButton>().soundOnOver = AudioMapManager.GetInstance().hover;
	}
	
	private void CancelReplay() {
		Destroy(reallyReplayObject);
		GUIMapUnlimitedManager.Instance.EnableGUI();
	}
	
	private void OKReplay() {
		Destroy(reallyReplayObject);
		GUIMapUnlimitedManager.Instance.EnableGUI();
		
		ReplayChapter(chapterIndexToReplay);
	}
	
	
	private void ReplayChapter( int index ) {
		SaveDataContainer.Instance.SetInCave( index, false );
		SaveDataContainer.Instance.SetDaysElapsedInCave( index, 0 );
		SaveDataContainer.Instance.SetDayInCave( index, false );
		
		if ( CaveChangedEvent != null ) {
			CaveChangedEvent( index );
		}
	}
}
