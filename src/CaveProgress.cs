using System.Collections;
using UnityEngine;

/// <summary>
/// Shows the cave progress bar and the expert time bar for one chapter.
/// </summary>
public class CaveProgress : MonoBehaviour
{
	public ProgressBarFiller caveProgress;
	public ProgressBarFiller expertProgress;
	public int chapterIndex = 1;
	/// <summary>
	/// Past this many days the expert bar is empty.
	/// </summary>
	public int maxDaysToExpert = 50;	// Times more than that will not get you the expert badge
	
	
	private void Start()
	{
		// This waits until Savedata is fully loaded from disc
		SaveGameManager.instance.CallWhenDoneLoading(LoadingDone);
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
		
		RefreshProgresses();
		RefreshVisibility();
	}
	
	private void RefreshProgresses()
	{
		// Starts from zero so the bar always animates up to the stored progress.
		caveProgress.SetValueInstantly(0);
		caveProgress.SetValueGradually(SaveDataContainer.Instance.ProgressInCave(chapterIndex));
		
		int daysElapsed = SaveDataContainer.Instance.DaysElapsedInCave(chapterIndex);
		// Share of the expert time still left, e.g. 20 of 50 days gives 1 - 20/50 = 0.6. Past
		// maxDaysToExpert the value goes below zero.
		float expertProgressValue = 1f - (((float)daysElapsed) / ((float)maxDaysToExpert));
		
		// Starts full so the bar visibly drains down to the remaining share.
		expertProgress.SetValueInstantly(1f);
		expertProgress.SetValueGradually(expertProgressValue);
	}
	
	private void RefreshVisibility()
	{
		// Same unlock rule as the cave buttons, so the bars only show for chapters that can be
		// entered.
		bool show = SaveDataContainer.Instance.IsInCave(chapterIndex) || SaveDataContainer.Instance.LastCave >= chapterIndex;
		if (show)
		{
			caveProgress.gameObject.SetActiveRecursively(true);
			expertProgress.gameObject.SetActiveRecursively(true);
		}
		else
		{
			caveProgress.gameObject.SetActiveRecursively(false);
			expertProgress.gameObject.SetActiveRecursively(false);
		}
	}
	
}
