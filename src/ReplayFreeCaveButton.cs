using System.Collections;
using UnityEngine;

/// <summary>
/// Replay button for one free mode cave, shown only while a run in that cave is in progress.
/// </summary>
public class ReplayFreeCaveButton : MonoBehaviour
{
	public int chapterIndex;
	
	private UIButton button;
	
	void Start()
	{
		// The UIButton sits on a child, so it is found from the children.
		button = GetComponentInChildren<UIButton>();
		
		MapFreeManager.Instance.CaveChangedEvent += CaveChanged;
		
		// This waits until Savedata is fully loaded from disc		
		SaveGameManager.instance.CallWhenDoneLoading(LoadingDone);
	}
	
	private void CaveChanged(int index)
	{
		if (index == chapterIndex)
		{
			Refresh();
		}
	}
	
	private void LoadingDone()
	{
		StartCoroutine(LoadingDoneCoroutine());
	}
	
	/// <summary>
	/// Runs after the save data has loaded, so visibility reflects the stored state.
	/// </summary>
	private IEnumerator LoadingDoneCoroutine()
	{
		// We wait one frame because the SaveDataContainer Awake method might happen later
		// than this callback.
		yield return 0;
		
		Refresh();
	}
	
	public void Refresh()
	{
		RefreshVisibility();
	}
	
	/// <summary>
	/// Checks if the Replay Button should be visible and deactivates it if not
	/// </summary>
	public void RefreshVisibility()
	{
		var show = SaveDataContainer.Instance.IsInCave(chapterIndex);
		
		// Deactivating the object hides the whole button including its children.
		gameObject.SetActiveRecursively(show);
	}
	
	public void SetEnabled(bool enabled)
	{
		button.controlIsEnabled = enabled;
	}
}
