using System.Collections;
using UnityEngine;

/// <summary>
/// Replay button for one chapter, shown only while a run in that chapter is in progress.
/// </summary>
public class ReplayChapterButton : MonoBehaviour
{
	public int chapterIndex;
	
	private UIButton button;
	
	void Start()
	{
		button = GetComponentInChildren<UIButton>();
		
		MapManager.Instance.CaveChangedEvent += CaveChanged;
		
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
		// Being in the cave alone satisfies both checks, so show equals IsInCave.
		var caveReached = (SaveDataContainer.Instance.IsInCave(chapterIndex) || SaveDataContainer.Instance.LastCave >= chapterIndex);
		var inCave = (SaveDataContainer.Instance.IsInCave(chapterIndex));
		var show = caveReached && inCave;
		
		gameObject.SetActiveRecursively(show);
	}
	
	public void SetEnabled(bool enabled)
	{
		button.controlIsEnabled = enabled;
	}
}
