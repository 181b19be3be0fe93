/*
 * GemManager maps GEM_TYPE values to pooled gem prefabs through two parallel arrays.
 * HeroEssenceManager is a lazily found singleton that passes essence-taken and essence-lost calls
 * to a strategy and raises EssenceCreatedEvent. The strategies decide how the static
 * HeroEssence.TimeToEvaporate changes, and the manager's strategy starts as the do-nothing one.
 */
using UnityEngine;

public class GemManager : MonoBehaviour
{
    public GEM_TYPE[] gemTypes;
    public Transform[] gemPrefabs;

    public int GetGemTypeIndex(GEM_TYPE type)
    {
        // Index i of gemTypes matches index i of gemPrefabs. An unknown type logs a warning and
        // falls back to index 0, the first prefab.
        for (int i = 0; i < gemTypes.Length; i++)
        {
            if (gemTypes[i] == type)
            {
                return i;
            }
        }
        Debug.LogWarning("Unknown gem type! Type: " + type.ToString());
        return 0;
    }

    public Transform CreateNewGem(int gemIndex)
    {
        // gemIndex is not checked, so a value outside gemPrefabs throws.
        Transform newGem = PoolManager.Pools["Gems"].Spawn(gemPrefabs[gemIndex]);
        newGem.GetComponent<GemScript>().spawned = true;
        return newGem;
    }

    public Transform CreateNewGem(GEM_TYPE type)
    {
        return CreateNewGem(GetGemTypeIndex(type));
    }
}

public class HeroEssenceManager : MonoBehaviour
{
    public delegate void EssenceCreatedHandler(HeroEssence essence);

    public event EssenceCreatedHandler EssenceCreatedEvent;

    private IHeroEssenceStrategy strategy = new HeroEssenceStrategyNull();

    private static HeroEssenceManager instance = null;

    public static HeroEssenceManager GetInstance()
    {
        if (instance == null)
        {
            // The search runs on first use and again on every call while no instance exists; in
            // that case null is returned after the error.
            instance = FindObjectOfType(typeof (HeroEssenceManager)) as HeroEssenceManager;
            if (instance == null)
            {
                Debug.LogError("No HeroEssenceManager found!");
            }
        }

        return instance;
    }

    public void EssenceTaken()
    {
        strategy.EssenceTaken();
    }

    public void EssenceLost(bool lastOne)
    {
        strategy.EssenceLost(lastOne);
    }

    public void TriggerEssenceCreated(HeroEssence essence)
    {
        if (EssenceCreatedEvent != null)
        {
            EssenceCreatedEvent(essence);
        }
    }
}

public class HeroEssenceStrategyNull : IHeroEssenceStrategy
{
    public void EssenceTaken()
    {
    }

    public void EssenceLost(bool lastOne)
    {
    }
}

///<summary>
///   Strategy in witch time to essence evaporate depends to how many heroes did player defeated
///</summary>
public class HeroEssenceStrategyStandard : IHeroEssenceStrategy
{
    private int essencesInRow = 0;

    private readonly float MAX_ESSENCE_TIME = 4f;
    private readonly float STEP_SMALL = 1.05f;
    private readonly float STEP_BIG = 1.2f;
    //how many in row needed to recover essence time to "perfect" value
    private readonly int SATISFYING_ROW = 5;


    public void EssenceTaken()
    {
        essencesInRow++;
    }

    public void EssenceLost(bool lastOne)
    {
        if (lastOne)
        {
            DecreaseTime();
        }
        else
        {
            IncreaseTime();
        }
        essencesInRow = 0;
    }

    private void DecreaseTime()
    {
        if (essencesInRow > 0)
        {
            // Only shortens the time after at least one essence in this row, and there is no lower
            // bound, so 3.6 becomes 3.0.
            HeroEssence.TimeToEvaporate = HeroEssence.TimeToEvaporate / STEP_BIG;
        }
    }

    private void IncreaseTime()
    {
        if (essencesInRow < SATISFYING_ROW)
        {
            // The step falls linearly from 1.2 to 1.05 as the row grows: 0 taken gives 1.2, 2
            // gives 1.125, 4 gives 1.05, and 5 or more leaves the time alone. The result is capped
            // at 4, so 3.5 becomes 4 rather than 4.2.
            float ratio = (float) essencesInRow / (SATISFYING_ROW - 1);
            ratio = 1 - ratio;
            float step = STEP_SMALL + (STEP_BIG - STEP_SMALL) * ratio;
            HeroEssence.TimeToEvaporate = global::System.Math.Min(HeroEssence.TimeToEvaporate * step, MAX_ESSENCE_TIME);
        }
    }
}
