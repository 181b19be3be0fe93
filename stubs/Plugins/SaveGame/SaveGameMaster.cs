// Stands in for the save-game plug-in's SaveGameMaster: the profiles (static) and the numbered slots of a profile,
// all kept in PlayerPrefs. Keys (<p> a profile, <s> a slot, <j> the j-th object saved, <c> its c-th component):
//   SaveGameProfiles                    the profile names in order of creation, '|' between them
//   SaveGameActiveProfile               the active profile
//   <p>.<s>.Scene  .Name  .Count        the scene the slot was saved from, its name, how many objects it holds
//   <p>.<s>.<j>.ID                      the object's name (a load matches objects by name, the k-th of a name to
//                                       the k-th of that name in the scene)
//   <p>.<s>.<j>.Count  .<c>.f<n>  .<c>.p<n>      the object's values (see GameDataSaver)
//   <p>.Objects                         the objects saved in the profile tier, '|' between them
//   <p>.<object>.Count  .<c>.f<n>  .<c>.p<n>     the profile tier (GameDataSaver.Save)
// The master lives on an object kept across scene loads: it carries a pending load into the scene it loads.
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
		PlayerPrefs.SetString(prefix + "Scene", Application.loadedLevelName);
		PlayerPrefs.SetString(prefix + "Name", name);
		PlayerPrefs.SetInt(prefix + "Count", savers.Count);
		for (int j = 0; j < savers.Count; j++)
		{
			PlayerPrefs.SetString(prefix + j + ".ID", savers[j].gameObject.name);
			savers[j].WriteValues(prefix + j + ".");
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

	/// <summary>Called by a SaveGameManager as it starts: ends the pending load, putting the slot's values back into the
	/// scene's GameDataSaver objects when this is the scene it loaded. Returns whether it did.</summary>
	internal bool RestorePendingLoad()
	{
		if (pendingProfile == null) return false;
		string prefix = pendingProfile + "." + pendingSlot + ".";
		pendingProfile = null;
		if (pendingScene != Application.loadedLevelName) return false;

		Dictionary<string, Queue<GameDataSaver>> byName = new Dictionary<string, Queue<GameDataSaver>>();
		foreach (GameDataSaver saver in GameDataSaver.All())
		{
			string obj = saver.gameObject.name;
			if (!byName.ContainsKey(obj)) byName[obj] = new Queue<GameDataSaver>();
			byName[obj].Enqueue(saver);
		}
		int count = PlayerPrefs.GetInt(prefix + "Count");
		for (int j = 0; j < count; j++)
		{
			Queue<GameDataSaver> named;
			if (byName.TryGetValue(PlayerPrefs.GetString(prefix + j + ".ID"), out named) && named.Count > 0)
			{
				named.Dequeue().ReadValues(prefix + j + ".");
			}
		}
		return true;
	}

	private static void DeleteSlot(string profile, int slot)
	{
		string prefix = profile + "." + slot + ".";
		int count = PlayerPrefs.GetInt(prefix + "Count");
		for (int j = 0; j < count; j++)
		{
			PlayerPrefs.DeleteKey(prefix + j + ".ID");
			GameDataSaver.DeleteValues(prefix + j + ".");
		}
		PlayerPrefs.DeleteKey(prefix + "Scene");
		PlayerPrefs.DeleteKey(prefix + "Name");
		PlayerPrefs.DeleteKey(prefix + "Count");
	}
}
