using UnityEngine;

public class WebPageLauncher : MonoBehaviour {
	
	public bool loadURLFromMisc;
	public bool localFile;
	public string URL = "www.BrivaVia.com";
	public bool launchOnQuit = true;
	public string miscURLKey = "quitURL";
	
	void Start() {
		if (loadURLFromMisc) {
			URL = MiscLoader.Instance.GetLocalizedValue(miscURLKey);
		}
		
		if (localFile) {
			// Application.dataPath has no trailing slash, so a local URL must begin with one.
			URL = "file://" + Application.dataPath + URL;
		}
	}
	
	private void CheckURL() {
		if (!localFile && !URL.StartsWith("http://") && !URL.StartsWith("https://")) {
			URL = "http://" + URL;
		}
	}
	
	public void LaunchWebPage() {
		CheckURL();
		Application.OpenURL(URL);
	}
	
	private void OnApplicationQuit() {
		if (launchOnQuit) {
			LaunchWebPage();
		}
	}
}
