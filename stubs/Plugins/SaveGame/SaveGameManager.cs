// Stands in for the save-game plug-in's SaveGameManager: one in each scene. As it starts it finishes a pending load
// (SaveGameMaster.Load) into this scene, then calls the CallWhenDoneLoading callbacks; callbacks given later are
// called at once. CallBeforeSave callbacks run at the start of every save. The scene's part: prefabs, the prefabs of
// the objects made at run time that a load makes again (a saved "<name>(Clone)" from the prefab named <name>).
using System.Collections.Generic;
using UnityEngine;

public class SaveGameManager : MonoBehaviour
{
	public delegate void SaveGameHandler();

	private static SaveGameManager current;

	public GameObject[] prefabs;

	private readonly List<SaveGameHandler> doneLoading = new List<SaveGameHandler>();
	private readonly List<SaveGameHandler> beforeSave = new List<SaveGameHandler>();
	private bool loaded;
	private bool restoredGame;

	/// <summary>The scene's manager.</summary>
	public static SaveGameManager instance
	{
		get
		{
			if (current == null) current = FindObjectOfType(typeof(SaveGameManager)) as SaveGameManager;
			return current;
		}
	}

	/// <summary>Whether this scene was started by a load, its values put back from a slot.</summary>
	public bool RestoredGame
	{
		get { return restoredGame; }
	}

	void Awake()
	{
		current = this;
	}

	void Start()
	{
		restoredGame = SaveGameMaster.instance.RestorePendingLoad(this);
		loaded = true;
		SaveGameHandler[] callbacks = doneLoading.ToArray();
		doneLoading.Clear();
		foreach (SaveGameHandler callback in callbacks) callback();
	}

	public void CallWhenDoneLoading(SaveGameHandler callback)
	{
		if (loaded) callback();
		else doneLoading.Add(callback);
	}

	public void CallBeforeSave(SaveGameHandler callback)
	{
		beforeSave.Add(callback);
	}

	internal void RunBeforeSave()
	{
		foreach (SaveGameHandler callback in beforeSave.ToArray()) callback();
	}
}
