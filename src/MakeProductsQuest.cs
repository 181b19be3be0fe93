using UnityEngine;

/// <summary>
/// A quest that is about making a certain amount of valuables of a declared type and having at least a declared level.
/// </summary>
public class MakeProductsQuest : AbstractQuest {
    /// <summary>
    /// What type of valuable should be made?
    /// </summary>
    public PRODUCT_TYPE productType;
    /// <summary>
    /// How many? (The name is outdated, it's actually about making certain valuables not artifacts)
    /// </summary>
    public int numberOfArtifacts = 3;
    /// <summary>
    /// What level is needed at least?
    /// </summary>
    public PRODUCT_LVL productLevel = PRODUCT_LVL.LVL_3;
    /// <summary>
    /// Is a higher level of the declared product type ok?
    /// </summary>
    public bool includeHigherLevels = true;

    /// <summary>
    /// Opts out of the valuables listener and sets the counter to zero.
    /// </summary>
    protected override void OnResolveQuest()
    {
        Managers.Objects.ProductHandler.GetComponent<ProductHandler>().ArtifactSoldEvent -= ArtifactSold;
        // Shared counter on QuestManager; start does not clear it, so the next product quest
        // relies on this reset.
        Managers.Objects.QuestManager.ArtifactsMadeForQuest = 0;
    }

    /// <summary>
    /// Adds an valuable listener and determines the progression.
    /// </summary>
    protected override void OnQuestStarted()
    {
        Managers.Objects.ProductHandler.GetComponent<ProductHandler>().ArtifactSoldEvent += ArtifactSold;
        UpdateProgress();
    }

    /// <summary>
    /// Triggers an event to send the progression to observers.
    /// </summary>
    public override void UpdateProgress()
    {
        // Example: 2 matching sales with a goal of 3 reports 0.67.
        float progress = (float)Managers.Objects.QuestManager.ArtifactsMadeForQuest / (float)numberOfArtifacts;
        TriggerQuestProgressChanged(Mathf.Clamp01(progress));
    }

    /// <summary>
    /// Receives valuable sold events and increases the counter and determines the progression if the valuable has been a quest relevant valuable.
    /// </summary>
    private void ArtifactSold(PRODUCT_TYPE soldArtifactType, PRODUCT_LVL soldArtifactLvl, int soldArtifactPrice)
    {
        // Only sales count and the price is ignored; a sale of the wrong type or level changes
        // nothing.
        if (IsArtifactQuesty(soldArtifactType, soldArtifactLvl))
        {
            Managers.Objects.QuestManager.ArtifactsMadeForQuest++;

            UpdateProgress();
        }
    }

    private bool IsArtifactQuesty(PRODUCT_TYPE type, PRODUCT_LVL lvl)
    {
        bool productTypeMatches = (type == productType);
        bool levelMatches = doesLevelMatch(lvl);
        return productTypeMatches && levelMatches;
    }

    private bool doesLevelMatch(PRODUCT_LVL lvl)
    {
        if (includeHigherLevels)
        {
            // Relies on PRODUCT_LVL values rising with level, so any level at or above
            // productLevel counts.
            return (lvl >= productLevel);
        }
        else
        {
            // Without higher levels only the exact level counts.
            return (lvl == productLevel);
        }
    }


    public override int GetActualCount()
    {
        return Managers.Objects.QuestManager.ArtifactsMadeForQuest;
    }


    public override int GetGoalCount()
    {
        return numberOfArtifacts;
    }
}
