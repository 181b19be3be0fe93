/*
 * Shows a chapter's expert stars as "current/max", capping the stored count at maxStars. It
 * redraws only when the story map reports a change to this chapter.
 */
using UnityEngine;

public class ExpertStarChapterCounter : MonoBehaviour
{
	public SpriteText text;
	public int chapterIndex = 1;
	public int maxStars = 20;
	
	void Start()
	{
		ShowStarsCount();
		MapManager.Instance.CaveChangedEvent += CaveChanged;
	}
	
	private void CaveChanged(int index)
	{
		if (index == chapterIndex)
		{
			ShowStarsCount();
		}
	}
	
	private void ShowStarsCount()
	{
		int current = Mathf.Min(SaveDataContainer.Instance.ExpertStarsCave(chapterIndex), maxStars);
		text.Text = current + "/" + maxStars;
	}
}
