using UnityEngine;
using System.IO;
using System.Diagnostics;

/**
 * Used for launching an external executable
 */
public class ExeLauncher : MonoBehaviour {
	
	private string exePath;
	
	public bool launchOnQuit = true;
	/// <summary>
	/// Checked once in Start; a file added later is not picked up.
	/// </summary>
	private bool exeFound = true; // to ensure exe is found before launching

	// Use this for initialization
	void Start () {
		// The relative path comes from the localized misc data, resolved against the data folder.
		exePath = Application.dataPath + "/" + MiscLoader.Instance.GetLocalizedValue("exePath");
		exeFound = File.Exists(exePath);
	}

	public void LaunchExe () {
		if(!exeFound){
			UnityEngine.Debug.Log("Exe file was not found.");
			return;
		}
		
		Process proc = new Process();
		proc.StartInfo.FileName = exePath;
		proc.Start();
	}
	
	/*
	 * Automatically launches the exe when Application.Quit or pressing ESC on standalone
	 */
	void OnApplicationQuit(){
		// OnApplicationQuit also runs from DateLock and CorruptedButton quits.
		if(launchOnQuit){
			LaunchExe();
		}
	}
}
