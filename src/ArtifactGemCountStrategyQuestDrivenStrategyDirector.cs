/*
 * Gets the gem count from the strategy at the current quest index. The index is clamped, so quests
 * past the array's end reuse the last strategy.
 */
using UnityEngine;

public class ArtifactGemCountStrategyQuestDrivenStrategyDirector : AbstractArtifactGemCountStrategy {

	public AbstractArtifactGemCountStrategy[] gemCountStrategies;

	public override int GetGemCount(){
		return gemCountStrategies[GetIndex()].GetGemCount();
	}

	private int GetIndex(){
		return Mathf.Clamp(Managers.Objects.QuestManager.ActualQuestIndex, 0, gemCountStrategies.Length - 1);
	}
}
