/*
 * Gem count strategy that evaluates a function at the current quest index and rounds the result to
 * the nearest integer.
 */
using UnityEngine;

public class ArtifactGemCountStrategyQuestDriven : AbstractArtifactGemCountStrategy
{
    public AbstractFunction gemCountFunction;

    public override int GetGemCount()
    {
        return Mathf.RoundToInt(gemCountFunction.GetValue(Managers.Objects.QuestManager.ActualQuestIndex));
    }
}
