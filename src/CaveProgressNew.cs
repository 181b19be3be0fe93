/*
 * Shows a chapter's expert board, a countdown of days left to earn the expert medal, and the medal
 * itself. Start subscribes to the story map's cave-changed event and also waits for save loading.
 * Both paths end in Refresh, which sets the number first and then the visibility.
 */
using System.Collections;
using UnityEngine;

public class CaveProgressNew : MonoBehaviour
{
	public GameObject medail;
	public GameObject expertBoard;
	public SpriteText numericProgress;
	public int chapterIndex = 1;
	public int maxDaysToExpert = 50;	// Times more than that will not get you the expert badge
	
	
	private void Start()
	{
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
		RefreshProgresses();
		RefreshVisibility();
	}
	
	private void RefreshProgresses()
	{
		int daysElapsed = SaveDataContainer.Instance.DaysElapsedInCave(chapterIndex);
		
		// Days left are clamped to 0..maxDaysToExpert. With 50 as the max, 12 elapsed days show
		// 38, and 60 elapsed days show 0 rather than a negative count.
		numericProgress.Text = "" + Mathf.Clamp((maxDaysToExpert - daysElapsed), 0, maxDaysToExpert);
	}
	
	private void RefreshVisibility()
	{
		bool show = SaveDataContainer.Instance.IsInCave(chapterIndex) || SaveDataContainer.Instance.LastCave >= chapterIndex;
		bool caveFinished = SaveDataContainer.Instance.CaveFinished(chapterIndex);
		// The medal needs a finished cave and a finishing time of at most maxDaysToExpert days.
		// With the default, exactly 50 days still qualifies.
		bool expertMedailVisible = caveFinished && (SaveDataContainer.Instance.DaysToFinishCave(chapterIndex) <= maxDaysToExpert);
		if (show)
		{
			ShowExpertBoard(true);
			if (caveFinished)
			{
				ShowExpertMedail(expertMedailVisible);
			}
			else
			{
				ShowExpertMedail(false);
			}
		}
		else
		{
			ShowExpertMedail(false);
			ShowExpertBoard(false);
		}
	}
	
	private void ShowExpertMedail(bool show)
	{
		medail.SetActiveRecursively(show);
	}
	
	private void ShowExpertBoard(bool show)
	{
		expertBoard.SetActiveRecursively(show);
		numericProgress.gameObject.SetActiveRecursively(show);
	}
	
}
