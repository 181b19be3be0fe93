/*
 * Turns the free map's controls on or off together: the back button, four replay buttons, and the
 * click and hover triggers of four cave buttons. A singleton accessor finds the scene instance on
 * first use and caches it. If the scene has none, it adds the component to a newly created
 * GameObject.
 */
using UnityEngine;

public class GUIMapFreeManager : MonoBehaviour
{
	public UIButton backButton;
	public ReplayFreeCaveButton replayCave11;
	public ReplayFreeCaveButton replayCave12;
	public ReplayFreeCaveButton replayCave13;
	public ReplayFreeCaveButton replayCave14;
	public GameObject caveButton1;
	public GameObject caveButton2;
	public GameObject caveButton3;
	public GameObject caveButton4;
	
	// Singleton
	private static GUIMapFreeManager instance = null;	
	public static GUIMapFreeManager Instance 
	{
    	get 
    	{
        	if (instance == null) 
			{
				instance = FindObjectOfType(typeof(GUIMapFreeManager)) as GUIMapFreeManager;
				
				if (instance == null) 
				{
					// The missing instance is reported only in the editor outside play mode.
					// During play, a replacement object is created without any log.
					if (Application.isEditor && !Application.isPlaying)
					{
						Debug.LogError("Could not locate a GUIMapFreeManager object on map. You have to have exactly one GUIMapFreeManager in the scene.");
					}
					var go = new GameObject();
					go.name = "GUIMapFreeManager";
					instance = go.AddComponent(typeof(GUIMapFreeManager)) as GUIMapFreeManager;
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
		replayCave11.SetEnabled(enabled);
		replayCave12.SetEnabled(enabled);
		replayCave13.SetEnabled(enabled);
		replayCave14.SetEnabled(enabled);
		
		SetEnabledCaveButton(caveButton1, enabled);
		SetEnabledCaveButton(caveButton2, enabled);
		SetEnabledCaveButton(caveButton3, enabled);
		SetEnabledCaveButton(caveButton4, enabled);
	}
	
	private void SetEnabledCaveButton(GameObject caveButton, bool enabled)
	{
		// Both triggers are set, so a disabled cave button reacts neither to clicks nor to hovers.
		caveButton.GetComponent<OnClickTrigger>().deactivated = !enabled;
		caveButton.GetComponent<OnHoverTrigger>().deactivated = !enabled;
	}
	
}
