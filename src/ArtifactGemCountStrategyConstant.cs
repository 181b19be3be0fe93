/*
 * Gem count strategy that always returns the inspector-set count, 5 by default.
 */
using UnityEngine;

public class ArtifactGemCountStrategyConstant : AbstractArtifactGemCountStrategy
{
    public int count = 5;

    public override int GetGemCount()
    {
        return count;
    }
}
