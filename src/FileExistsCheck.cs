using UnityEngine;
using System.IO;

/*
 * Simple script to check for and existing file on given filePath.
 * If file exists, it will find the GameObject targetExists and the methodNameExists
 * and send it on Start.
 * If it doesn't exist it will do similar stuff with the GameObject targetNotExists
 * and the methodNotExists
 * If targetExists/targetNotExists are null it will send the message to itself.
 */
public class FileExistsCheck : MonoBehaviour {
	
	public string filePathKey;
	
	public GameObject targetExists;
	public string methodNameExists;
	
	public GameObject targetNotExists;
	public string methodNameNotExists;
	
	private GameObject target;
	private string methodName;
	
	private string shouldCheckKey = "checkForQuitFile";
	
	void Start () {
		// Unless the misc value is exactly "true", the file is treated as present without
		// checking.
		if("true".Equals(MiscLoader.Instance.GetLocalizedValue(shouldCheckKey))){
			Send(FileExists(MiscLoader.Instance.GetLocalizedValue(filePathKey)));
		} else {
			Send(true);
		}
	}
	
	private bool FileExists(string filePath){
		// No separator is added, so the configured path must start with "/".
		return File.Exists(Application.dataPath + filePath);
	}
	
	private void Send(bool fileExists){
		if(fileExists){
			target = targetExists;
			methodName = methodNameExists;
		} else {
			target = targetNotExists;
			methodName = methodNameNotExists;
		}
		if(target == null){
			target = gameObject;
		}
		// A missing method or empty methodName is ignored without error.
		target.SendMessage(methodName, SendMessageOptions.DontRequireReceiver);
	}
}
