// Stands in for the save-game plug-in's SaveGameMaster: the profiles (static) and the numbered slots of a profile,
// all kept in PlayerPrefs. Keys (<p> a profile, <s> a slot, <j> the j-th object saved, <c> its c-th component):
//   SaveGameProfiles                    the profile names in order of creation, '|' between them
//   SaveGameActiveProfile               the active profile
//   <p>.<s>.Scene  .Name  .Count        the scene the slot was saved from, its name, how many objects it holds
//   <p>.<s>.<j>.ID                      the object's hierarchy path, "Root/Child/Object" (a load matches the k-th
//                                       saved object of a path to the k-th saver object of that path in the scene)
//   <p>.<s>.<j>.Position .Rotation .Scale .Active   its transform under its parent (local values, ';' between
//                                       numbers) and whether it was active
//   <p>.<s>.<j>.Count  .<c>.f<n>  .<c>.p<n>      the object's values (see GameDataSaver)
//   <p>.Objects                         the objects saved in the profile tier, '|' between them
//   <p>.<object>.Count  .<c>.f<n>  .<c>.p<n>     the profile tier (GameDataSaver.Save)
// The master lives on an object kept across scene loads: it carries a pending load into the scene it loads. There a
// saved object that the fresh scene lacks and that was a clone ("<prefab>(Clone)", made at run time: a dragon, a
// bought nest) is instantiated again from the prefab of that name in the scene's SaveGameManager.prefabs, under its
// saved parent (parents first; children that come with the clone are matched, not made again). Then every matched
// object gets its transform, its values (references last resolved to the loaded objects) and its active state.
using System.Collections.Generic;
using UnityEngine;

public class SaveGameMaster : MonoBehaviour
{
	private const string ProfilesKey = "SaveGameProfiles";
	private const string ActiveProfileKey = "SaveGameActiveProfile";

	private static SaveGameMaster master;

	private string pendingProfile;
	private int pendingSlot;
	private string pendingScene;

	public static SaveGameMaster instance
	{
		get
		{
			if (master == null)
			{
				GameObject go = new GameObject("SaveGameMaster");
				DontDestroyOnLoad(go);
				master = go.AddComponent<SaveGameMaster>();
			}
			return master;
		}
	}

	// --- Profiles ---

	/// <summary>Empty when there are none.</summary>
	public static string[] GetProfiles()
	{
		string profiles = PlayerPrefs.GetString(ProfilesKey, "");
		return profiles.Length == 0 ? new string[0] : profiles.Split('|');
	}

	public static int GetProfileCount()
	{
		return GetProfiles().Length;
	}

	public static void CreateProfile(string name)
	{
		List<string> profiles = new List<string>(GetProfiles());
		if (profiles.Contains(name)) return;
		profiles.Add(name);
		PlayerPrefs.SetString(ProfilesKey, string.Join("|", profiles.ToArray()));
		PlayerPrefs.Save();
	}

	/// <summary>The profile last set active, or the first profile when that one is gone ("" when there is none).</summary>
	public static string GetActiveProfile()
	{
		string active = PlayerPrefs.GetString(ActiveProfileKey, "");
		string[] profiles = GetProfiles();
		if (System.Array.IndexOf(profiles, active) >= 0) return active;
		return profiles.Length > 0 ? profiles[0] : "";
	}

	public static void SetActiveProfile(string name)
	{
		PlayerPrefs.SetString(ActiveProfileKey, name);
	}

	/// <summary>Removes the profile, its slots 0 to lastSlot and its profile tier.</summary>
	public static void DeleteProfile(string name, int lastSlot)
	{
		for (int slot = 0; slot <= lastSlot; slot++) DeleteSlot(name, slot);
		foreach (string obj in ProfileTierObjects(name)) GameDataSaver.DeleteValues(name + "." + obj + ".");
		PlayerPrefs.DeleteKey(name + ".Objects");

		List<string> profiles = new List<string>(GetProfiles());
		profiles.Remove(name);
		if (profiles.Count > 0) PlayerPrefs.SetString(ProfilesKey, string.Join("|", profiles.ToArray()));
		else PlayerPrefs.DeleteKey(ProfilesKey);
		if (PlayerPrefs.GetString(ActiveProfileKey, "") == name) PlayerPrefs.DeleteKey(ActiveProfileKey);
		PlayerPrefs.Save();
	}

	private static List<string> ProfileTierObjects(string profile)
	{
		string objects = PlayerPrefs.GetString(profile + ".Objects", "");
		return objects.Length == 0 ? new List<string>() : new List<string>(objects.Split('|'));
	}

	/// <summary>Notes an object saved in the profile tier, so that deleting the profile finds its keys.</summary>
	internal static void AddProfileTierObject(string profile, string obj)
	{
		List<string> objects = ProfileTierObjects(profile);
		if (objects.Contains(obj)) return;
		objects.Add(obj);
		PlayerPrefs.SetString(profile + ".Objects", string.Join("|", objects.ToArray()));
	}

	// --- Slots ---

	/// <summary>Runs the scene's CallBeforeSave callbacks, then writes every GameDataSaver object of the scene (inactive
	/// ones too) and the scene's name into the slot, replacing what it held.</summary>
	public void Save(string profile, int slot, string name)
	{
		SaveGameManager manager = SaveGameManager.instance;
		if (manager != null) manager.RunBeforeSave();

		DeleteSlot(profile, slot);
		string prefix = profile + "." + slot + ".";
		List<GameDataSaver> savers = GameDataSaver.All();
		List<GameObject> saved = savers.ConvertAll(s => s.gameObject);
		PlayerPrefs.SetString(prefix + "Scene", Application.loadedLevelName);
		PlayerPrefs.SetString(prefix + "Name", name);
		PlayerPrefs.SetInt(prefix + "Count", savers.Count);
		for (int j = 0; j < savers.Count; j++)
		{
			Transform t = saved[j].transform;
			string key = prefix + j + ".";
			PlayerPrefs.SetString(key + "ID", PathOf(t));
			Vector3 p = t.localPosition, s = t.localScale;
			Quaternion r = t.localRotation;
			PlayerPrefs.SetString(key + "Position", GameDataSaver.FloatsText(p.x, p.y, p.z));
			PlayerPrefs.SetString(key + "Rotation", GameDataSaver.FloatsText(r.x, r.y, r.z, r.w));
			PlayerPrefs.SetString(key + "Scale", GameDataSaver.FloatsText(s.x, s.y, s.z));
			PlayerPrefs.SetInt(key + "Active", saved[j].active ? 1 : 0);
			savers[j].WriteValues(key, saved);
		}
		PlayerPrefs.Save();
	}

	/// <summary>Loads the scene the slot was saved from; its SaveGameManager puts the values back as it starts.</summary>
	public void Load(string profile, int slot)
	{
		string prefix = profile + "." + slot + ".";
		if (!PlayerPrefs.HasKey(prefix + "Scene"))
		{
			Debug.LogWarning("Nothing saved in slot " + slot + " of profile " + profile);
			return;
		}
		pendingProfile = profile;
		pendingSlot = slot;
		pendingScene = PlayerPrefs.GetString(prefix + "Scene");
		Application.LoadLevel(pendingScene);
	}

	/// <summary>Called by a SaveGameManager as it starts: ends the pending load, putting the slot's objects and values back
	/// into this scene when it is the scene it loaded. Returns whether it did.</summary>
	internal bool RestorePendingLoad(SaveGameManager manager)
	{
		if (pendingProfile == null) return false;
		string prefix = pendingProfile + "." + pendingSlot + ".";
		pendingProfile = null;
		if (pendingScene != Application.loadedLevelName) return false;

		int count = PlayerPrefs.GetInt(prefix + "Count");
		string[] ids = new string[count];
		int[] nth = new int[count];
		for (int j = 0; j < count; j++)
		{
			ids[j] = PlayerPrefs.GetString(prefix + j + ".ID");
			nth[j] = System.Array.FindAll(ids, id => id == ids[j]).Length - 1;
		}

		// Clones the scene lacks, parents before children.
		List<int> byDepth = new List<int>();
		for (int j = 0; j < count; j++) byDepth.Add(j);
		byDepth.Sort((a, b) => Depth(ids[a]) != Depth(ids[b]) ? Depth(ids[a]).CompareTo(Depth(ids[b])) : a.CompareTo(b));
		foreach (int j in byDepth)
		{
			if (Find(ids[j], nth[j]) == null) Recreate(ids[j], manager);
		}

		List<GameObject> loaded = new List<GameObject>();
		for (int j = 0; j < count; j++) loaded.Add(Find(ids[j], nth[j]));
		for (int j = 0; j < count; j++)
		{
			if (loaded[j] == null)
			{
				Debug.LogWarning("Saved object " + ids[j] + " is not in the scene");
				continue;
			}
			string key = prefix + j + ".";
			Transform t = loaded[j].transform;
			string parentPath = ParentPath(ids[j]);
			if (PathOf(t.parent) != parentPath) t.parent = FindPath(parentPath);
			t.localPosition = GameDataSaver.ParseVector(PlayerPrefs.GetString(key + "Position"));
			float[] r = GameDataSaver.ParseFloats(PlayerPrefs.GetString(key + "Rotation"));
			t.localRotation = new Quaternion(r[0], r[1], r[2], r[3]);
			t.localScale = GameDataSaver.ParseVector(PlayerPrefs.GetString(key + "Scale"));
			loaded[j].GetComponent<GameDataSaver>().ReadValues(key, loaded);
		}
		for (int j = 0; j < count; j++)
		{
			if (loaded[j] != null) loaded[j].active = PlayerPrefs.GetInt(prefix + j + ".Active") != 0;
		}
		return true;
	}

	/// <summary>Instantiates the prefab that a saved clone was made from, under its saved parent.</summary>
	private static void Recreate(string id, SaveGameManager manager)
	{
		string name = id.Substring(id.LastIndexOf('/') + 1);
		GameObject prefab = null;
		if (name.EndsWith("(Clone)") && manager != null && manager.prefabs != null)
		{
			string prefabName = name.Substring(0, name.Length - "(Clone)".Length);
			prefab = System.Array.Find(manager.prefabs, p => p != null && p.name == prefabName);
		}
		if (prefab == null) return;
		GameObject go = (GameObject)Instantiate(prefab);
		go.name = name;
		go.transform.parent = FindPath(ParentPath(id));
	}

	/// <summary>The k-th saver object (in the order they woke) whose hierarchy path is this one, or null.</summary>
	private static GameObject Find(string path, int k)
	{
		foreach (GameDataSaver saver in GameDataSaver.All())
		{
			if (PathOf(saver.transform) == path && k-- == 0) return saver.gameObject;
		}
		return null;
	}

	/// <summary>An active object by its hierarchy path ("" or one not found: null, the scene's root).</summary>
	private static Transform FindPath(string path)
	{
		if (path.Length == 0) return null;
		GameObject go = GameObject.Find("/" + path);
		if (go == null) Debug.LogWarning("Saved parent " + path + " is not in the scene");
		return go == null ? null : go.transform;
	}

	private static string PathOf(Transform t)
	{
		if (t == null) return "";
		return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
	}

	private static string ParentPath(string path)
	{
		int slash = path.LastIndexOf('/');
		return slash < 0 ? "" : path.Substring(0, slash);
	}

	private static int Depth(string path)
	{
		return path.Split('/').Length;
	}

	private static void DeleteSlot(string profile, int slot)
	{
		string prefix = profile + "." + slot + ".";
		int count = PlayerPrefs.GetInt(prefix + "Count");
		for (int j = 0; j < count; j++)
		{
			foreach (string key in new string[] { "ID", "Position", "Rotation", "Scale", "Active" }) PlayerPrefs.DeleteKey(prefix + j + "." + key);
			GameDataSaver.DeleteValues(prefix + j + ".");
		}
		PlayerPrefs.DeleteKey(prefix + "Scene");
		PlayerPrefs.DeleteKey(prefix + "Name");
		PlayerPrefs.DeleteKey(prefix + "Count");
	}
}
