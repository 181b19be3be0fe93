/*
 * Loads every .jpg and .png file from a folder under the application data path, one file at a time
 * in a coroutine, and passes each texture to the sibling SplashDisplayer. The folder name comes
 * from the localized value splashDir. The first loaded texture starts the display, and
 * AllSplashesLoaded becomes true only after the loop ends, so the displayer does not finish early
 * while files are still loading.
 */
using UnityEngine;
using System.Collections;
using System.IO;

[RequireComponent (typeof (SplashDisplayer))]
public class SplashLoader : MonoBehaviour {

	private SplashDisplayer displayer;

	private string directory = "splash";
	private bool firstSplash = true;

	void Awake(){
		displayer = GetComponent<SplashDisplayer> ();
	}

	// Use this for initialization
	void Start () {
		LoadSplashes();
	}

	private void LoadSplashes(){
		StartCoroutine(LoadSplashesCoroutine());
	}

	IEnumerator LoadSplashesCoroutine() {
		directory = MiscLoader.Instance.GetLocalizedValue("splashDir");
		DirectoryInfo dirInfo = new DirectoryInfo(Application.dataPath + "/" + directory);
		FileInfo[] files = dirInfo.GetFiles();
		displayer.AllSplashesLoaded = false;
		foreach (FileInfo fileInfo in files) {
			if(IsAcceptableImageFile(fileInfo)){
				string filePath = "file://" + fileInfo.FullName;
				WWW www = new WWW(filePath);

				yield return www;
				displayer.AddSplash(www.texture);
				if(firstSplash){
					firstSplash = false;
					displayer.StartDisplayingSplashes();
				}
			}
		}
		displayer.AllSplashesLoaded = true;
	}

	private bool IsAcceptableImageFile(FileInfo fileInfo){
		// Both extensions are lowercased before the comparison, so .PNG and .Jpg are accepted as
		// well.
		return fileInfo.Extension.ToLower().Equals(".jpg")||fileInfo.Extension.ToLower().Equals(".png");
	}
}
