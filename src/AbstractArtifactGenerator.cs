/*
 * Abstract Unity component that bundles artifact generation, disposal, offer checks, per-level
 * requirement generation and gem syncing. It also stores two optional restrictions, a product type
 * and a gem type, each as a flag plus a value. Both flags start false, and this base class only
 * stores the restrictions and never reads them.
 */
using UnityEngine;

public abstract class AbstractArtifactGenerator : MonoBehaviour, ILvlRequirementGenerator, IArtifactGenerator
{
    public abstract Artifact GenerateArtifact();

    public abstract void DestroyArtifact(Artifact artifact);

    public abstract bool CanOfferArtifact();

    /// <summary>
    /// Matches ILvlRequirementGenerator, so any generator can be assigned as an Artifact's
    /// LvlRequirementGenerator.
    /// </summary>
    public abstract ProductRequirements.LvlRequirements GenerateLevelRequirements(PRODUCT_LVL lvl);
    
    public abstract void SyncGems();

    #region TYPE_RESTRICTION

    private bool typeRestricted = false;
    public bool TypeRestricted
    {
        get { return typeRestricted; }
        set { typeRestricted = value; }
    }

    private PRODUCT_TYPE restrictedType;
    public PRODUCT_TYPE RestrictedType
    {
        get { return restrictedType; }
        set{restrictedType = value;}
    }

    #endregion

    #region GEM_RESTRICTION

    private bool gemRestricted = false;
    public bool GemRestricted
    {
        get { return gemRestricted; } 
        set { gemRestricted = value; }
    }

    private GEM_TYPE restrictedGem;
    public GEM_TYPE RestrictedGem
    {
        get { return restrictedGem; }
        set { restrictedGem = value; }
    }

    #endregion  
}
