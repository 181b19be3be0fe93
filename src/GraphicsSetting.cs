/*
 * Picks fullscreen and windowed resolutions from the display's supported list and applies them
 * after the first frame. Awake sorts every supported resolution into wide or square by aspect
 * ratio. It keeps the widest of each kind and caps it by the public limits. ApplySettings then
 * uses the wide pair only in fullscreen, and only if any wide resolution exists. The square pair
 * is used otherwise and always in windowed mode.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GraphicsSetting : MonoBehaviour {	
	
	
	/// <summary>
	/// Set once any supported resolution is wider than 4:3 plus epsilon.
	/// </summary>
	private bool wide;
	
	//no limits
	private int maxWideW = -1;
	private int maxWideH = -1;
	private int maxSquareW = -1;
	private int maxSquareH = -1;
	
	// limits
	public int limitWideW = 1440;
	public int limitWideH = 900;
	public int limitSquareW = 1024;
	public int limitSquareH = 768;
	
	// actual
	private int actualWideW;
	private int actualWideH;
	private int actualSquareW;
	private int actualSquareH;
	
	private float epsilon = 0.05f;
	private float square = 4f/3f;
	
	
	
	// Singleton
	static private GraphicsSetting instance = null;
	static public GraphicsSetting GetInstance() {
		if (instance == null) {
			instance = FindObjectOfType(typeof(GraphicsSetting)) as GraphicsSetting;
			if (instance == null) {
				Debug.LogError("No GraphicsSetting found!");
			}				
		}
		return instance;
	}
	
	void Awake() {
		foreach (Resolution res in Screen.resolutions) {
			// Anything at or below 4:3 + 0.05 counts as square, so 5:4 (1.25) lands here along
			// with 4:3. 16:9 (1.78) is wide.
			float aspect = ((float) res.width) / res.height;
			if (aspect > square + epsilon) {
				wide = true;
				// The widest resolution wins, and its height is taken from that same entry.
				if (maxWideW < res.width) {
					maxWideW = res.width;
					maxWideH = res.height;
				}
			} else {
				if (maxSquareW < res.width) {
					maxSquareW = res.width;
					maxSquareH = res.height;
				}
			}
		}
		
		// Width and height are capped separately. For example, a widest wide mode of 1920x1080
		// gives min(1920,1440)=1440 and min(1080,900)=900. A widest square mode of 1280x1024 gives
		// 1024x768.
		actualWideW = Mathf.Min(maxWideW, limitWideW);
		actualWideH = Mathf.Min(maxWideH, limitWideH);
		actualSquareW = Mathf.Min(maxSquareW, limitSquareW);
		actualSquareH = Mathf.Min(maxSquareH, limitSquareH);
		
		StartCoroutine(ApplySettingsCoroutine());
	}
	
	/// <summary>
	/// Applying is deferred one frame after Awake.
	/// </summary>
	IEnumerator ApplySettingsCoroutine() {
	    yield return 0; // Waiting a frame
	    ApplySettings();
	}
	
	public void ApplySettings() {
		if (Settings.Instance.Fullscreen) {
			ApplyFullscreenSettings();
		} else {
			ApplyWindowedSettings();
		}
	}
	
	/// <summary>
	/// SetResolution is skipped when the current resolution and fullscreen flag already match the
	/// target.
	/// </summary>
	void ApplyFullscreenSettings() {
		if (wide) {
			if (Screen.currentResolution.width == actualWideW &&
				Screen.currentResolution.height == actualWideH &&
				Screen.fullScreen == true) {
				//do nothing
			} else {
				Screen.SetResolution(actualWideW, actualWideH, true);
			}
		} else {
			if (Screen.currentResolution.width == actualSquareW &&
				Screen.currentResolution.height == actualSquareH &&
				Screen.fullScreen == true) {
				//do nothing
			} else {
				Screen.SetResolution(actualSquareW, actualSquareH, true);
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
}
