/*
 * Sums expert stars over all caves and shows the total as a progress bar and as
 * "collected/collectable" text. It also shows the portrait and rank name for the rank reached.
 * Refresh runs at Start and on every cave change, whatever the index.
 */
using UnityEngine;

public class ExpertStarTotalCountManager : MonoBehaviour
{
	public ExpertStarChapterCounter[] chapterCounters;
	public UIProgressBar progressBar;
	public SpriteText starsCounterText;
	public int[] rankStarCounts;
	public PackedSprite[] portraits;
	public SpriteText[] rankTexts;
	
	
	private void Start()
	{
		Refresh();
		MapManager.Instance.CaveChangedEvent += CaveChanged;
	}
	
	private void CaveChanged(int index)
	{
		Refresh();
	}
	
	private void Refresh()
	{
		int collectableStars = GetCollectableStars();
		int collectedStars = GetCollectedStars();
		// Clamping keeps the text from exceeding the total. The bonus star keeps the divisor below
		// nonzero even when no chapter counters are assigned.
		collectedStars = Mathf.Clamp(collectedStars, 0, collectableStars);
		
		float progress = (float)collectedStars / (float)collectableStars;
		
		progressBar.Value = Mathf.Clamp01(progress);
		
		string counterText = collectedStars + "/" + collectableStars;
		starsCounterText.Text = counterText;
		
		int rankIndex = GetRankIndex(collectedStars);
		ShowPortrait(rankIndex);
		ShowRankName(rankIndex);
	}
	
	private int GetCollectableStars()
	{
		int starCount = 0;
		foreach (var counter in chapterCounters)
		{
			starCount += counter.maxStars;
		}
		
		// Add one more star for the bonus cave
		starCount += 1;
		
		return starCount;
	}
	
	private int GetCollectedStars()
	{
		return SaveDataContainer.Instance.expertStarsCave1 + SaveDataContainer.Instance.expertStarsCave2 + SaveDataContainer.Instance.expertStarsCave3 + SaveDataContainer.Instance.expertStarsCave4 + SaveDataContainer.Instance.expertStarsCaveBonus1;
	}
	
	/// <summary>
	/// Picks the rank whose interval [rankStarCounts[i], rankStarCounts[i+1]) holds the count, or
	/// the top rank at or past the last threshold; a count below the first threshold gives 0. For
	/// example, thresholds {0,20,40} with 25 stars give index 1, and 45 stars give 2.
	/// </summary>
	private int GetRankIndex(int collectedStars)
	{
		int index = 0;
		for (int i = 0; i < rankStarCounts.Length - 1; i++)
		{
			int startValue = rankStarCounts[i];
			int endValue = rankStarCounts[i+1];
			
			if (collectedStars >= startValue && collectedStars < endValue)
			{
				index = i;
			}
		}
		
		if (collectedStars >= rankStarCounts[rankStarCounts.Length - 1])
		{
			index = rankStarCounts.Length - 1;
		}
		
		return Mathf.Clamp(index, 0, rankStarCounts.Length - 1);
	}
	
	private void ShowPortrait(int rankIndex)
	{
		for (int i = 0; i < portraits.Length; i++)
		{
			portraits[i].enabled = i == rankIndex;
		}
	}
	
	private void ShowRankName(int rankIndex)
	{
		for (int i = 0; i < rankTexts.Length; i++)
		{
			rankTexts[i].renderer.enabled = i == rankIndex;
		}
	}
	
}
