/*
 * Unity component for a sellable piece that moves through levels LVL_0 to LVL_3, each level with
 * gem requirements that the player fills from the chests. Upgrade advances the level, asks
 * LvlRequirementGenerator for that level's requirements, recomputes the cumulative prices and
 * calls RefreshLvl, which swaps the visible progress bar and subscribes to its
 * ProgressChangeFinished. Fill moves gems out of ChestManager into the current requirement counts
 * and animates the bar. When that animation ends at exactly 1, the artifact is marked finished and
 * ArtifactFinished fires. Reset must run before use; Start and OnSpawned call it.
 */
using UnityEngine;

public class Artifact : MonoBehaviour
{
    //sources of events
    public event ArtifactHandler ArtifactUpgraded;
    /// <summary>
    /// Started fires when Fill begins animating the bar, carrying its start and target progress.
    /// Ended fires whenever the active bar reports that its animation is done.
    /// </summary>
    public event ArtifactModificationHandler ArtifactModificationStarted;
    public event ArtifactModificationHandler ArtifactModificationEnded;
    public event ArtifactFinishedHandler ArtifactFinished;

    public PRODUCT_TYPE type;

    /// <summary>
    /// LVL_0 means untouched: no requirements, no progress bar and a price of 0.
    /// </summary>
    private PRODUCT_LVL actualLvl;
    public PRODUCT_LVL ActualLvl
    {
        get { return actualLvl; }
    }

    public float priceInit;

    /// <summary>
    /// Price tuning: each level's gem value is scaled by (profitMul + 1) and offset by profitAdd.
    /// typePriceAdd enters at the bronze tier and carries into the cumulative silver and gold
    /// totals.
    /// </summary>
    public float profitAdd;
    public float profitMul;
    public float typePriceAdd;

    /// <summary>
    /// Cumulative tier prices after the difficulty adjustment; price holds whichever one matches
    /// actualLvl.
    /// </summary>
    private int priceBronze;
    private int priceSilver;
    private int priceGold;
    private int price;
    public int Price
    {
        get { return price; }
    }

    /// <summary>
    /// Income is Price times whatever the difficulty returns for 0.25, rounded. If the difficulty
    /// returns 0.25 unchanged, a Price of 200 gives 50 per GenerateIncome call.
    /// </summary>
    private static readonly float INCOME_MULTIPLIER = 0.25f;
    /// <summary>
    /// Income accumulated since the last DropIncomeCoins or Reset.
    /// </summary>
    private int generatedIncome;
    private int Income
    {
        get { return (int)Mathf.Round(this.Price * Managers.Objects.Difficulty.GetArtifactIncome(INCOME_MULTIPLIER)); }
    }

    public ARTIFACT_TAG[] tags;

    /// <summary>
    /// Must be set before Fill or any coin drop, because those use its artifactSpot and DropCoins.
    /// </summary>
    private ArtifactPlace place;
    public ArtifactPlace Place
    {
        get { return place; }
        set { place = value; }
    }

    /// <summary>
    /// Set true only when a level's bar animation ends at exactly 1. Upgrade and Reset clear it.
    /// </summary>
    private bool finished = false;
    public bool Finished
    {
        get { return finished; }
    }

    /// <summary>
    /// Keeps requirements.Init to one call per instance. The flag survives pooled respawns, so
    /// requirements swapped in later rely on ArtifactBuilder.BuildRequirements for their Init.
    /// </summary>
    private bool initialized = false;

    /// <summary>
    /// Each Trigger helper raises its event only if a handler is attached, and always passes the
    /// current level.
    /// </summary>
    private void TriggerArtifactUpgraded()
    {
        if (ArtifactUpgraded != null)
            ArtifactUpgraded(this, actualLvl);
    }

    private void TriggerArtifactFinished(int oldIncome, int newIncome)
    {
        if (ArtifactFinished != null)
            ArtifactFinished(this, actualLvl, oldIncome, newIncome);
    }

    private void TriggerArtifactModificationStarted(float startValue, float endValue)
    {
        if (ArtifactModificationStarted != null)
            ArtifactModificationStarted(this, actualLvl, startValue, endValue);
    }

    private void TriggerArtifactModificationEnded(float startValue, float endValue)
    {
        if (ArtifactModificationEnded != null)
            ArtifactModificationEnded(this, actualLvl, startValue, endValue);
    }

    /// <summary>
    /// Supplies each level's requirements on Upgrade. If nothing is assigned before Start, a
    /// fallback generator hands back the entries already stored in requirements.
    /// </summary>
    private ILvlRequirementGenerator lvlRequirementGenerator;
    public ILvlRequirementGenerator LvlRequirementGenerator
    {
        get { return lvlRequirementGenerator; }
        set { lvlRequirementGenerator = value; }
    }

    /// <summary>
    /// Holds the lvl1 to lvl3 entries; Upgrade overwrites the entry for the new level with the
    /// generator's result.
    /// </summary>
    public ProductRequirements requirements;
    private ProductRequirements.LvlRequirements actualRequirements;
    public ProductRequirements.LvlRequirements ActualRequirements
    {
        get { return actualRequirements; }
    }

    /// <summary>
    /// The pattern sprite shows only at LVL_0; at higher levels exactly one of the three bars is
    /// active.
    /// </summary>
    public SpriteRoot patternSprite;
    public ProgressBarFiller bronzeProgress;
    public ProgressBarFiller silverProgress;
    public ProgressBarFiller goldProgress;
    /// <summary>
    /// Bar for the current level. RefreshLvl keeps this artifact subscribed to this bar only.
    /// </summary>
    private ProgressBarFiller actualProgressBar;

    void Start()
    {
        // The generator is defaulted before Reset, so every later Upgrade has one to call.
        if (LvlRequirementGenerator == null)
            LvlRequirementGenerator = new LvlRequirementGeneratorImpotent(this.requirements);
           
        Reset();
    }

    /// <summary>
    /// Prices are cumulative. With typePriceAdd 10 and level values 40, 60 and 100, bronze is 50,
    /// silver 110 and gold 210, and each total then passes separately through GetArtifactPrice.
    /// </summary>
    private void SetPrices()
    {
        priceBronze = Mathf.RoundToInt(typePriceAdd) + GetArtefactPriceForLevel(requirements.lvl1);
        priceSilver = priceBronze + GetArtefactPriceForLevel(requirements.lvl2);
        priceGold = priceSilver + GetArtefactPriceForLevel(requirements.lvl3);

        priceBronze = Managers.Objects.Difficulty.GetArtifactPrice(priceBronze);
        priceSilver = Managers.Objects.Difficulty.GetArtifactPrice(priceSilver);
        priceGold = Managers.Objects.Difficulty.GetArtifactPrice(priceGold);
    }

    /// <summary>
    /// Values a level by GetResetCount per slot, not by the remaining counts, times that gem type's
    /// price, then applies profit. Counts 2 and 3 of gems priced 5 and 10 sum to 40; with profitMul
    /// 0.5 and profitAdd 4 the result is round(40 * 1.5 + 4) = 64.
    /// </summary>
    private int GetArtefactPriceForLevel(ProductRequirements.LvlRequirements req)
    {
        int total = 0;
        for (int i = 0; i < req.counts.Length; i++)
        {
            total += (req.GetResetCount(i) * Managers.Objects.JeweleryGemLabels.GetPriceByType(req.gems[i]));
        }
        return Mathf.RoundToInt(total * (profitMul + 1f) + profitAdd);
    }

    /// <summary>
    /// Binds requirements, visible bar and price to actualLvl. Unsubscribing before each subscribe
    /// keeps exactly one handler attached, even when this is called twice at the same level.
    /// </summary>
    private void RefreshLvl()
    {
        if (actualLvl == PRODUCT_LVL.LVL_0)
        {
            // At LVL_0 ActualRequirements and the bar are null, so Fill and NoGemToFill are
            // meaningful only after an Upgrade.
            actualRequirements = null;

            if (actualProgressBar != null)
                actualProgressBar.ProgressChangeFinished -= ProgressChangeFinished;
            actualProgressBar = null;

            patternSprite.gameObject.SetActiveRecursively(true);
            bronzeProgress.gameObject.SetActiveRecursively(false);
            silverProgress.gameObject.SetActiveRecursively(false);
            goldProgress.gameObject.SetActiveRecursively(false);

            price = 0;
        }
        else if (actualLvl == PRODUCT_LVL.LVL_1)
        {          
            actualRequirements = requirements.lvl1;

            if (actualProgressBar != null)
                actualProgressBar.ProgressChangeFinished -= ProgressChangeFinished;
            actualProgressBar = bronzeProgress;
            actualProgressBar.ProgressChangeFinished += ProgressChangeFinished;
            // Once this animation ends, ProgressChangeFinished runs. If the level's progress is
            // already 1, the artifact is marked finished straight away.
            actualProgressBar.SetValueGradually(this.ActualRequirements.GetProgress());

            patternSprite.gameObject.SetActiveRecursively(false);
            bronzeProgress.gameObject.SetActiveRecursively(true);
            silverProgress.gameObject.SetActiveRecursively(false);
            goldProgress.gameObject.SetActiveRecursively(false);

            price = priceBronze;
        }
        else if (actualLvl == PRODUCT_LVL.LVL_2)
        {
            actualRequirements = requirements.lvl2;

            if (actualProgressBar != null)
                actualProgressBar.ProgressChangeFinished -= ProgressChangeFinished;
            actualProgressBar = silverProgress;
            actualProgressBar.ProgressChangeFinished += ProgressChangeFinished;
            actualProgressBar.SetValueGradually(this.ActualRequirements.GetProgress());

            patternSprite.gameObject.SetActiveRecursively(false);
            bronzeProgress.gameObject.SetActiveRecursively(false);
            silverProgress.gameObject.SetActiveRecursively(true);
            goldProgress.gameObject.SetActiveRecursively(false);

            price = priceSilver;
        }
        else if (actualLvl == PRODUCT_LVL.LVL_3)
        {
            actualRequirements = requirements.lvl3;

            if (actualProgressBar != null)
                actualProgressBar.ProgressChangeFinished -= ProgressChangeFinished;
            actualProgressBar = goldProgress;
            actualProgressBar.ProgressChangeFinished += ProgressChangeFinished;
            actualProgressBar.SetValueGradually(this.ActualRequirements.GetProgress());

            patternSprite.gameObject.SetActiveRecursively(false);
            bronzeProgress.gameObject.SetActiveRecursively(false);
            silverProgress.gameObject.SetActiveRecursively(false);
            goldProgress.gameObject.SetActiveRecursively(true);

            price = priceGold;
        }
    }

    /// <summary>
    /// Advances one level, generates that level's requirements, reprices, refreshes and then raises
    /// ArtifactUpgraded. SetPrices must run after generation so it reads the new requirements, and
    /// RefreshLvl must follow it so the new tier's price is picked up.
    /// </summary>
    public void Upgrade()
    {
        finished = false;

        if (actualLvl == PRODUCT_LVL.LVL_0)
        {
            actualLvl = PRODUCT_LVL.LVL_1;
            requirements.lvl1 = LvlRequirementGenerator.GenerateLevelRequirements(actualLvl);
            this.SetPrices();
            RefreshLvl();

            TriggerArtifactUpgraded();
            return;
        }
        if (actualLvl == PRODUCT_LVL.LVL_1)
        {
            actualLvl = PRODUCT_LVL.LVL_2;
            requirements.lvl2 = LvlRequirementGenerator.GenerateLevelRequirements(actualLvl);
            this.SetPrices();
            RefreshLvl();

            TriggerArtifactUpgraded();
            return;
        }

        if (actualLvl == PRODUCT_LVL.LVL_2)
        {
            actualLvl = PRODUCT_LVL.LVL_3;
            requirements.lvl3 = LvlRequirementGenerator.GenerateLevelRequirements(actualLvl);
            this.SetPrices();
            RefreshLvl();

            TriggerArtifactUpgraded();
            return;
        }

        // At the top level the level stays LVL_3, and only the gold requirements are regenerated.
        if (actualLvl == PRODUCT_LVL.LVL_3)
        {
            requirements.lvl3 = LvlRequirementGenerator.GenerateLevelRequirements(actualLvl);
            this.SetPrices();
            RefreshLvl();

            TriggerArtifactUpgraded();
        }
    }
    
    public bool IsUntouched()
    {
        return actualLvl == PRODUCT_LVL.LVL_0;
    }

    /// <summary>
    /// For each slot, takes the smaller of the remaining count and the chest stock, removes it from
    /// the chests and subtracts it from the requirement. A slot needing 4 with 3 in the chests
    /// takes 3 and leaves 1.
    /// </summary>
    public void Fill()
    {
        // With nothing to move, the completion callback still runs at the bar's current value.
        // Listeners get ModificationEnded without ModificationStarted, and a full bar still
        // completes the level.
        if (NoGemToFill())
        {
            ProgressChangeFinished(actualProgressBar.ActualValue, actualProgressBar.ActualValue);
            return;
        }

        for (int i = 0; i < ActualRequirements.gems.Length; i++)
        {
            GEM_TYPE gemType = ActualRequirements.gems[i];

            int numberToGet = ActualRequirements.counts[i];
            int numberOfGemsInInvetory = Managers.Objects.ChestManager.GetNumberOfAllGemsOfType(gemType);
            int numberToRemove = Mathf.Min(numberToGet, numberOfGemsInInvetory);
            Managers.Objects.ChestManager.RemoveGems(gemType, numberToRemove);
            ActualRequirements.counts[i] -= numberToRemove;
            if (numberToRemove > 0)
            {
                // Particles and the night's used-gem tally happen only when at least one gem
                // moved.
                Managers.Objects.JeweleryGemLabels.CreateGemParticles(gemType, place.artifactSpot.position + new Vector3(0, 0, -7f));
                Managers.Objects.Achievements.GemsUsedInNight += numberToRemove;
            }
        }

        var startValue = actualProgressBar.ActualValue;
        actualProgressBar.SetValueGradually(ActualRequirements.GetProgress());

        // ModificationStarted fires after the bar starts animating; the matching Ended arrives
        // later through the bar's callback.
        TriggerArtifactModificationStarted(startValue, ActualRequirements.GetProgress());
    }

    /// <summary>
    /// Uses the same per-slot minimum as Fill but removes nothing. Returns true when no slot can
    /// take a gem, which includes the case where every slot is already satisfied.
    /// </summary>
    public bool NoGemToFill()
    {
        int numberOfGemsToTake = 0;
        for (int i = 0; i < ActualRequirements.gems.Length; i++)
        {
            GEM_TYPE gemType = ActualRequirements.gems[i];

            int numberToGet = ActualRequirements.counts[i];
            int numberOfGemsInInvetory = Managers.Objects.ChestManager.GetNumberOfAllGemsOfType(gemType);
            int numberToRemove = Mathf.Min(numberToGet, numberOfGemsInInvetory);
            numberOfGemsToTake+= numberToRemove;
        }
        return (numberOfGemsToTake == 0);
    }

    /// <summary>
    /// Serves as the active bar's ProgressChangeFinished handler and as Fill's empty path.
    /// ModificationEnded fires on every call, completion only when endValue is exactly 1f.
    /// </summary>
    private void ProgressChangeFinished(float startValue, float endValue)
    {
        TriggerArtifactModificationEnded(startValue, endValue);

        if (endValue == 1f)
        {
            // Income is read before and after RefreshLvl, and both values go to ArtifactFinished.
            int oldIncome = Income;
            RefreshLvl();
            int newIncome = Income;

            finished = true;
            TriggerArtifactFinished(oldIncome, newIncome);
        }
    }

    /// <summary>
    /// Returns to LVL_0: resets the requirement counts, recomputes prices from them, hides all bars
    /// and zeroes them, and drops the accumulated income.
    /// </summary>
    public void Reset()
    {
        if (!initialized)
        {
            requirements.Init();
            initialized = true;
        }

        requirements.Reset();

        this.actualLvl = PRODUCT_LVL.LVL_0;
        this.SetPrices();
        RefreshLvl();

        // The bars are zeroed instantly so a reused artifact shows no leftover fill.
        bronzeProgress.SetValueInstantly(0f);
        silverProgress.SetValueInstantly(0f);
        goldProgress.SetValueInstantly(0f);

        generatedIncome = 0;
        finished = false;
    }

    public void OnSpawned()
    {
        Reset();
    }

    /// <summary>
    /// Each call adds one Income amount; how often it is called is up to the caller.
    /// </summary>
    public void GenerateIncome()
    {
        generatedIncome += Income;
    }

    /// <summary>
    /// Drops all accumulated income as coins at the place, then returns that amount and leaves zero
    /// behind.
    /// </summary>
    public int DropIncomeCoins()
    {
        place.DropCoins(generatedIncome, 0, 0);
        
        int generatedIncomeOld = generatedIncome;
        generatedIncome = 0;

        return generatedIncomeOld;
    }

    /// <summary>
    /// Drops Price with extra bronze and silver counts by level: none at LVL_0 or LVL_1, one bronze
    /// at LVL_2, two bronze and one silver at LVL_3. Returns Price, which is 0 at LVL_0.
    /// </summary>
    public int DropSellCoins()
    {
        int bronze = 0, silver = 0;
        if (ActualLvl == PRODUCT_LVL.LVL_2)
        {
            bronze = 1;
        }
        if (ActualLvl == PRODUCT_LVL.LVL_3)
        {
            bronze = 2;
            silver = 1;
        }

        place.DropCoins(Price, bronze, silver);

        return Price;
    }

    /// <summary>
    /// Gives back the gems consumed so far. Lower levels return their full reset counts, and the
    /// current level returns only what was filled, reset count minus remaining. At LVL_2, with lvl1
    /// needing 3 and lvl2 needing 4 with 1 left, 3 + 3 gems go back.
    /// </summary>
    public void ReturnUsedGemsToChests()
    {
        if (this.ActualLvl == PRODUCT_LVL.LVL_0)
            return;

        if (this.ActualLvl == PRODUCT_LVL.LVL_1)
        {
            this.ReturnUsedGemsOfRequirements(this.GetLvlRequirements(PRODUCT_LVL.LVL_1));
            return;
        }

        if (this.ActualLvl == PRODUCT_LVL.LVL_2)
        {
            this.ReturnAllGemsOfRequirements(this.GetLvlRequirements(PRODUCT_LVL.LVL_1));
            this.ReturnUsedGemsOfRequirements(this.GetLvlRequirements(PRODUCT_LVL.LVL_2));
            return;
        }

        if (this.ActualLvl == PRODUCT_LVL.LVL_3)
        {
            this.ReturnAllGemsOfRequirements(this.GetLvlRequirements(PRODUCT_LVL.LVL_1));
            this.ReturnAllGemsOfRequirements(this.GetLvlRequirements(PRODUCT_LVL.LVL_2));
            this.ReturnUsedGemsOfRequirements(this.GetLvlRequirements(PRODUCT_LVL.LVL_3));
            return;
        }
    }

    /// <summary>
    /// Returns null for LVL_0 and for unknown levels, and both return helpers treat null as nothing
    /// to give back.
    /// </summary>
    private ProductRequirements.LvlRequirements GetLvlRequirements(PRODUCT_LVL lvl)
    {
        switch (lvl)
        {
            case PRODUCT_LVL.LVL_0: 
                return null;
            case PRODUCT_LVL.LVL_1:
                return this.requirements.lvl1;
            case PRODUCT_LVL.LVL_2: 
                return this.requirements.lvl2;
            case PRODUCT_LVL.LVL_3:
                return this.requirements.lvl3;
            default:                
                Debug.LogWarning("Unknown PRODUCT_LVL: " + lvl.ToString());
                return null;
        }
    }

    private void ReturnUsedGemsOfRequirements(ProductRequirements.LvlRequirements reqs)
    {
        if (reqs == null)
            return;

        for (int i = 0; i < reqs.counts.Length; i++)
        {
            // Filled amount for the slot: with a reset count of 4 and 1 still needed, 3 gems go
            // back.
            int returnNumber = reqs.GetResetCount(i) - reqs.counts[i];
            Managers.Objects.ChestManager.AddGems(reqs.gems[i], returnNumber);
        }
    }

    private void ReturnAllGemsOfRequirements(ProductRequirements.LvlRequirements reqs)
    {
        if (reqs == null)
            return;

        for (int i = 0; i < reqs.counts.Length; i++)
        {
            Managers.Objects.ChestManager.AddGems(reqs.gems[i], reqs.GetResetCount(i));
        }
    }


    //delegates
    public delegate void ArtifactHandler(Artifact artifact, PRODUCT_LVL lvl);
    public delegate void ArtifactModificationHandler(Artifact artifact, PRODUCT_LVL lvl, float startValue, float endValue);
    public delegate void ArtifactFinishedHandler(Artifact artifact, PRODUCT_LVL lvl, int oldIncome, int newIncome);
}
