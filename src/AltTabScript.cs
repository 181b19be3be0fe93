/*
 * In a Windows player, pressing any Alt key leaves fullscreen, applies the graphics settings and
 * hides the options menu when one is assigned.
 */
using UnityEngine;

public class AltTabScript : MonoBehaviour
{
	public Options options;
	
	void Start()
	{
		// Disabling the component on other platforms keeps Update from ever running.
		this.enabled = (Application.platform == RuntimePlatform.WindowsPlayer);
	}
	
	void Update()
	{
		if (Settings.Instance.Fullscreen)
		{
			if (Input.GetKeyDown(KeyCode.AltGr) || Input.GetKeyDown(KeyCode.LeftAlt) || Input.GetKeyDown(KeyCode.RightAlt))
			{
				Settings.Instance.Fullscreen = false;
				GraphicsSettingsNew.GetInstance().ApplySettings();
				if (options != null)
				{
					options.HideOptions();
				}
			}
		}
	}
}
