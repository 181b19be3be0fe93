/*
 * Enables or disables the story map controls as a group: the play and back buttons, the four
 * replay chapter buttons, and the cave buttons. The singleton accessor finds the scene instance
 * once and caches it. When the scene has none, it creates a new GameObject carrying the component.
 */
using UnityEngine;

public class GUIMapManager : MonoBehaviour
{
	public UIButton playButton;
	public UIButton backButton;
	public ReplayChapterButton replayChapter1;
	public ReplayChapterButton replayChapter2;
	public ReplayChapterButton replayChapter3;
	public ReplayChapterButton replayChapter4;
	public GameObject caveButton1;
	public GameObject caveButton2;
	public GameObject caveButton3;
	public GameObject caveButton4;
	public CaveButtons caveButtons;
	
	// Singleton
	private static GUIMapManager instance = null;	
	public static GUIMapManager Instance 
	{
    	get 
    	{
        	if (instance == null) 
			{
				instance = FindObjectOfType(typeof(GUIMapManager)) as GUIMapManager;
				
				if (instance == null) 
				{
					if (Application.isEditor && !Application.isPlaying)
					{
						Debug.LogError("Could not locate a GUIMapManager object on map. You have to have exactly one GUIMapManager in the scene.");
					}
					var go = new GameObject();
					go.name = "GUIMapManager";
					instance = go.AddComponent(typeof(GUIMapManager)) as GUIMapManager;
				}
			}
        	return instance;
    	}
	}
	
	public void EnableGUI()
	{
		SetEnabled(true);
	}
	
	public void DisableGUI()
	{
		SetEnabled(false);
	}
	
	private void SetEnabled(bool enabled)
	{
		playButton.controlIsEnabled = enabled;
		backButton.controlIsEnabled = enabled;
		replayChapter1.SetEnabled(enabled);
		replayChapter2.SetEnabled(enabled);
		replayChapter3.SetEnabled(enabled);
		replayChapter4.SetEnabled(enabled);
		
		// Enabling does not simply clear the trigger flags. It reruns the save-data check, so
		// caves the player has not yet reached stay deactivated.
		if (enabled)
		{
			// Special case because they cannot be disabled on LevelLoaded
			caveButtons.RefreshCaveButtons();
		}
		else
		{
			caveButtons.DisableButtons();
		}
	}
}
