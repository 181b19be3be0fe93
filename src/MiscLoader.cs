/*
 * Loads key/value strings from Misc/Misc.xml under the data folder during Awake, in the same data
 * format as localization, and serves them by key. The single instance is found in the scene or
 * created on first use and kept across scene loads.
 */
using UnityEngine;

public class MiscLoader : MonoBehaviour {
	
	private XMLSerializer serializer;
	private LanguageDataPool dataPool;
	
	private string filePath;
	private string fileName;
		
    // Singleton pattern
    private static MiscLoader instance = null;
    public static MiscLoader Instance 
	{
        get {
            if(instance == null) 
			{
                instance = FindObjectOfType(typeof(MiscLoader)) as MiscLoader;
                if (instance == null)
                {
					if (Application.isEditor && !Application.isPlaying) {
						Debug.LogError("Could not locate a MiscLoader object. You have to have exactly one MiscLoader in the scene.");
					}
                    GameObject go = new GameObject();
                    go.name  = "MiscLoader";
                    // AddComponent runs Awake immediately, so the file has been read before
                    // Instance returns.
                    instance = go.AddComponent(typeof(MiscLoader)) as MiscLoader ;
                }
				DontDestroyOnLoad(instance.gameObject);
            }
            return instance;
        }
    }
	
	private void Awake() {
		filePath = Application.dataPath + "/Misc/";
		fileName = "Misc.xml";
		
		serializer = new XMLSerializer(filePath, fileName);
		dataPool = serializer.LoadXML();
			
		if (dataPool == null) {
			Debug.Log("MiscLoader file could not be found at " + filePath+fileName + "!");
		}
	}
	
	public string GetLocalizedValue(string key) {
		LanguageDataPool.Item item = dataPool.GetLocalizedItem(key);
		if (item != null)
			return item.value;
		
		// A missing key is logged and returns null, and a caller such as WebPageLauncher receives
		// that null as its URL.
		Debug.LogError("Localization not found. Key: " + key);
		return null;
	}
}
