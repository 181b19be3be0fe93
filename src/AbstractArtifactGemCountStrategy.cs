/*
 * Base Unity component for strategies whose subclasses return a gem count from GetGemCount.
 */
using UnityEngine;

public abstract class AbstractArtifactGemCountStrategy : MonoBehaviour, IArtifactGemCountStrategy
{
    public abstract int GetGemCount();
}
