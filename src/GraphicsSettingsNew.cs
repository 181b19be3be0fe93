/*
 * Chooses fullscreen and windowed resolutions around a capped 4:3 size and the desktop size. Awake
 * forces windowed mode and finds the widest supported resolution within 0.05 of 4:3, capped by the
 * limits. It then reads the desktop resolution one frame later. ApplySettings uses that data, so
 * it has to run after that frame. Fullscreen uses the desktop size unless IsDesktopMegaSquare
 * holds, in which case it uses the capped 4:3 size. Windowed mode always uses the capped 4:3 size.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GraphicsSettingsNew : MonoBehaviour {
	
	// actual resolution
	private int actualSquareW;
	private int actualSquareH;
	
	// desktop resolution
	private int desktopW;
	private int desktopH;
	
	// supported resolution without limits
	private int maxSquareW = -1;
	private int maxSquareH = -1;
	
	// limits of the game
	public int limitSquareW = 1024;
	public int limitSquareH = 768;
	
	// 4:3 madness
	private float epsilon = 0.05f;
	private float square = 4f/3f;
	
	// Singleton
	static private GraphicsSettingsNew instance = null;
	static public GraphicsSettingsNew GetInstance() {
		if (instance == null) {
			instance = FindObjectOfType(typeof(GraphicsSettingsNew)) as GraphicsSettingsNew;
			if (instance == null) {
				Debug.LogError("No GraphicsSettingsNew found!");
			}				
		}
		return instance;
	}
	
	void Awake() {
		// Windowed mode is set first so that the later read of Screen.currentResolution reports
		// the desktop resolution.
		Screen.fullScreen = false;
		foreach (Resolution res in Screen.resolutions) {
			float aspect = ((float) res.width) / res.height;
			// Only near-4:3 modes qualify. For example, 1600x1200 becomes min(1600,1024) by
			// min(1200,768) = 1024x768. If none qualify, both values stay -1.
			if (Mathf.Abs(aspect - square) < epsilon && maxSquareW < res.width) {
				maxSquareW = res.width;
				maxSquareH = res.height;
			}
		}
		
		actualSquareW = Mathf.Min(maxSquareW, limitSquareW);
		actualSquareH = Mathf.Min(maxSquareH, limitSquareH);
		
		SaveDesktopResolution();
	}
	
	void SaveDesktopResolution() {
		StartCoroutine(SaveDesktopResolutionCoroutine());
	}
	
	/// <summary>
	/// The desktop size is read one frame after the switch to windowed. Until then desktopW and
	/// desktopH stay 0.
	/// </summary>
	IEnumerator SaveDesktopResolutionCoroutine() {
	    yield return 0; // Waiting a frame
		desktopW = Screen.currentResolution.width;
		desktopH = Screen.currentResolution.height;
	}
	
	public void ApplySettings() {
		if (Settings.Instance.Fullscreen) {
			ApplyFullscreenSettings();
		} else {
			ApplyWindowedSettings();
		}
	}
	
	/// <summary>
	/// Each branch calls SetResolution only when the size or the fullscreen flag differs from the
	/// target.
	/// </summary>
	void ApplyFullscreenSettings() {
		if (IsDesktopMegaSquare()) {
			if (Screen.currentResolution.width == actualSquareW &&
				Screen.currentResolution.height == actualSquareH &&
				Screen.fullScreen == true) {
				//do nothing
			} else {
				Screen.SetResolution(actualSquareW, actualSquareH, true);
			}
		} else {
			if (Screen.currentResolution.width == desktopW &&
				Screen.currentResolution.height == desktopH &&
				Screen.fullScreen == true) {
				//do nothing
			} else {
				Screen.SetResolution(desktopW, desktopH, true);
			}
		}
	}
	
	void ApplyWindowedSettings() {
		if (Screen.currentResolution.width == actualSquareW &&
			Screen.currentResolution.height == actualSquareH &&
			Screen.fullScreen == false) {
			//do nothing
		} else {
			Screen.SetResolution(actualSquareW, actualSquareH, false);
		}
	}
	
	/// <summary>
	/// Worked example: 1280x1024 gives 1.25, and 1.25 + 0.05 &lt; 1.333 is true. 1920x1080 gives
	/// 1.78, which is false.
	/// </summary>
	bool IsDesktopMegaSquare() {
		float aspect = ((float) desktopW) / desktopH;
		return aspect + epsilon < square;
	}
}
