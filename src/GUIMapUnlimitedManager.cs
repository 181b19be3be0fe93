/*
 * Enables or disables the unlimited map controls together: the back button, four replay cave
 * buttons, and both triggers of four cave buttons. There is no save-data check, so re-enabling
 * reactivates every cave button. The singleton accessor caches the scene instance on first use and
 * creates one on a new GameObject if the scene has none.
 */
using UnityEngine;

public class GUIMapUnlimitedManager : MonoBehaviour
{
	public UIButton backButton;
	public ReplayUnlimitedCaveButton replayCave21;
	public ReplayUnlimitedCaveButton replayCave22;
	public ReplayUnlimitedCaveButton replayCave23;
	public ReplayUnlimitedCaveButton replayCave24;
	public GameObject caveButton1;
	public GameObject caveButton2;
	public GameObject caveButton3;
	public GameObject caveButton4;
	
	// Singleton
	private static GUIMapUnlimitedManager instance = null;	
	public static GUIMapUnlimitedManager Instance 
	{
    	get 
    	{
        	if (instance == null) 
			{
				instance = FindObjectOfType(typeof(GUIMapUnlimitedManager)) as GUIMapUnlimitedManager;
				
				if (instance == null) 
				{
					// The missing instance is reported only in the editor outside play mode. At
					// runtime, a replacement is created without any log.
					if (Application.isEditor && !Application.isPlaying)
					{
						Debug.LogError("Could not locate a GUIMapUnlimitedManager object on map. You have to have exactly one GUIMapUnlimitedManager in the scene.");
					}
					var go = new GameObject();
					go.name = "GUIMapUnlimitedManager";
					instance = go.AddComponent(typeof(GUIMapUnlimitedManager)) as GUIMapUnlimitedManager;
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
		backButton.controlIsEnabled = enabled;
		replayCave21.SetEnabled(enabled);
		replayCave22.SetEnabled(enabled);
		replayCave23.SetEnabled(enabled);
		replayCave24.SetEnabled(enabled);
		
		SetEnabledCaveButton(caveButton1, enabled);
		SetEnabledCaveButton(caveButton2, enabled);
		SetEnabledCaveButton(caveButton3, enabled);
		SetEnabledCaveButton(caveButton4, enabled);
	}
	
	private void SetEnabledCaveButton(GameObject caveButton, bool enabled)
	{
		// Setting deactivated on both triggers stops a disabled button from reacting to hovers as
		// well as to clicks.
		caveButton.GetComponent<OnClickTrigger>().deactivated = !enabled;
		caveButton.GetComponent<OnHoverTrigger>().deactivated = !enabled;
	}
	
}
