/*
 * Switches between requirement strategies as quests progress. It copies the gem restriction onto
 * whichever strategy is active and then delegates to it.
 */
using UnityEngine;

public class ArtifactRequirementsStrategyQuestDrivenStrategyDirector : AbstractArtifactRequirementsStrategy {

	public AbstractArtifactRequirementsStrategy[] requirementStrategies;
	public int[] questIndices;

	public override ProductRequirements GenerateRequirements(int gemCount){
		AbstractArtifactRequirementsStrategy strategy = GetActualStrategy();
		strategy.GemRestricted = this.GemRestricted;
		strategy.RestrictedGem = this.RestrictedGem;
		return strategy.GenerateRequirements(gemCount);
	}

	public override ProductRequirements.LvlRequirements GenerateLvlRequirements(PRODUCT_LVL lvl, int gemCount){
		AbstractArtifactRequirementsStrategy strategy = GetActualStrategy();
		strategy.GemRestricted = this.GemRestricted;
		strategy.RestrictedGem = this.RestrictedGem;
		return strategy.GenerateLvlRequirements(lvl, gemCount);
	}

	/// <summary>
	/// questIndices are quest thresholds paired by position with requirementStrategies. The loop
	/// stops at the first threshold above the current quest, then steps back one. For thresholds
	/// {0, 3, 6} and quest 4, it stops at i = 2 and returns strategy 1.
	/// </summary>
	private AbstractArtifactRequirementsStrategy GetActualStrategy(){
		int i = 0;
		for(; i < questIndices.Length && questIndices[i] <= GetQuestIndex(); i++){}
		i--;
		return requirementStrategies[i];
	}

	private int GetQuestIndex(){
		return Managers.Objects.QuestManager.ActualQuestIndex;
	}

	public override void SyncGems(){
		GetActualStrategy().SyncGems();
	}
}
