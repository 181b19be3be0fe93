/*
 * Requirement generator that creates nothing new: it returns the entry already stored for the
 * requested level in the ProductRequirements it was given. Artifact uses it when no other
 * generator is assigned, so each Upgrade writes a level's own entry back onto itself.
 */
using UnityEngine;

public class LvlRequirementGeneratorImpotent : ILvlRequirementGenerator
{
    private ProductRequirements requirements;

    public LvlRequirementGeneratorImpotent(ProductRequirements req)
    {
        requirements = req;
    }

    public ProductRequirements.LvlRequirements GenerateLevelRequirements(PRODUCT_LVL lvl)
    {
        switch (lvl)
        {
            case PRODUCT_LVL.LVL_1:
                return requirements.lvl1;
            case PRODUCT_LVL.LVL_2:
                return requirements.lvl2;
            case PRODUCT_LVL.LVL_3:
                return requirements.lvl3;
            // LVL_0 or any other value logs a warning and falls back to lvl1.
            default:
                Debug.LogWarning("Unknown PRODUCT_LVL");
                return requirements.lvl1;
        }
    }
}
