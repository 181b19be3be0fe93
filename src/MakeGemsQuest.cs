using UnityEngine;
using System.Collections;

/// <summary>
/// A quest to make a certain amount of gems.
/// </summary>
public class MakeGemsQuest : AbstractQuest {
    /// <summary>
    /// Type of gem that should be made.
    /// </summary>
    public GEM_TYPE type;
    /// <summary>
    /// How many gems?
    /// </summary>
    public int gemsGoal = 3;
    /// <summary>
    /// Determining if the gems should be removed from the player at the end of the quest.
    /// </summary>
    public bool removeAtComplete = true;

    /// <summary>
    /// Removes gems and stops the progression calculation.
    /// </summary>
    protected override void OnResolveQuest()
    {
        // allow creation of all gem types again
        Managers.Objects.ProductHandler.GetComponent<ProductHandler>().UnrestrictGem();

        // Unsubscribed before the gems are removed, so this quest does not react to its own
        // removal.
        Managers.Objects.ChestManager.GemCountChanged -= UpdateProgress;
        if (removeAtComplete)
        {
            Managers.Objects.ChestManager.RemoveGems(type, gemsGoal);
            // The coroutine runs on this component, so it fires only if the quest object is still
            // active on the next frame.
            StartCoroutine(RefreshGemCountCoroutine());
        }
    }

    private IEnumerator RefreshGemCountCoroutine()
    {
        // Waits one frame before announcing the count; this quest no longer listens by then, so
        // only other listeners receive it.
        yield return 0;
        Managers.Objects.ChestManager.TriggerGemCountChanged();
    }

    /// <summary>
    /// Starts the progression calulations.
    /// </summary>
    protected override void OnQuestStarted()
    {
        Managers.Objects.ChestManager.GemCountChanged += this.UpdateProgress;
        UpdateProgress();

        // don't allow the player to make other kind of gems
        Managers.Objects.ProductHandler.GetComponent<ProductHandler>().RestrictGem(type);
    }

    /// <summary>
    /// Triggers an event sending the progression to observers.
    /// </summary>
    public override void UpdateProgress()
    {
        // Gems held before the quest started count too. Example: 4 held with a goal of 3 reports
        // 1.
        int gemsOfThisType = Managers.Objects.ChestManager.GetNumberOfAllGemsOfType(type);  

        float progress = gemsOfThisType / (float)gemsGoal;
        TriggerQuestProgressChanged(Mathf.Clamp01(progress));
    }


    public override int GetActualCount()
    {
        return Managers.Objects.ChestManager.GetNumberOfAllGemsOfType(type);
    }


    public override int GetGoalCount()
    {
        return gemsGoal;
    }
}
