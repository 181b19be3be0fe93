/*
 * Step-by-step builder for pooled artifacts. StartNewArtifact clears the current artifact,
 * BuildArtifact spawns one from the "Artifacts" pool, BuildRequirements and SetPrices configure
 * it, and GetFinalArtifact resets and returns it. BuildArtifact must come before the other steps,
 * since they all dereference the artifact in progress. DestroyArtifact moves an artifact back
 * under the pool's group and despawns it.
 */
using UnityEngine;

public class ArtifactBuilder
{
    private Artifact artifactInProgress;
    private Transform artifactGroup;
    private SpawnPool artifactPool;

    /// <summary>
    /// Private so instances come only from Create; it caches the pool and its group transform.
    /// </summary>
    private ArtifactBuilder()
    {
        artifactPool = PoolManager.Pools["Artifacts"];
        artifactGroup = artifactPool.group;
    }

    public static ArtifactBuilder Create()
    {
        return new ArtifactBuilder();
    }

    public void StartNewArtifact()
    {
        artifactInProgress = null;
    }

    public void BuildArtifact(Transform artifactPrefab)
    {
        artifactInProgress = artifactPool.Spawn(artifactPrefab).GetComponent<Artifact>();
    }

    public void BuildRequirements(ProductRequirements requirements)
    {
        // Init runs here because Artifact.Reset skips Init once that instance has initialized,
        // which matters for a pooled artifact that receives new requirements.
        requirements.Init();
        artifactInProgress.requirements = requirements;
    }

    public void SetPrices(float priceInit, float profitAdd, float profitMult, float typePriceAdd)
    {
        artifactInProgress.priceInit = priceInit;
        artifactInProgress.profitAdd = profitAdd;
        artifactInProgress.profitMul = profitMult;
        artifactInProgress.typePriceAdd = typePriceAdd;
    }

    public PRODUCT_TYPE GetArtifactType()
    {
        return artifactInProgress.type;
    }

    public Artifact GetFinalArtifact()
    {
        // Reset runs after requirements and prices are assigned, so the prices it computes use
        // them.
        artifactInProgress.Reset();
        return artifactInProgress;
    }

    //POOLING
    public void DestroyArtifact(Artifact artifact)
    {
        artifact.transform.parent = artifactGroup;
        artifactPool.Despawn(artifact.transform);
    }
}
