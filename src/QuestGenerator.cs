using UnityEngine;

/// <summary>
/// A quest generator that generates quests randomly of a type of the subordinated quest generators. It tries not to generate the same type of qeust twice in a row.
/// </summary>
public class QuestGenerator : AbstractQuestGenerator {

    public AbstractQuestGenerator moneyQuestGenerator;
    public AbstractQuestGenerator gemsQuestGenerator;
    public AbstractQuestGenerator productsQuestGenerator;
    public AbstractQuestGenerator manaQuestGenerator;
    public AbstractQuestGenerator feedDragonsQuestGenerator;
    public AbstractQuestGenerator fendBanditsOffQuestGenerator;

    private IQuestGenerator lastUsedGenerator;

    protected override AbstractQuest GenerateQuestRoutine()
    {
        IQuestGenerator generator = GetRandomQuestGenerator();

        // check for double usage
        if (generator == lastUsedGenerator)
        {
            // Rerolled only once, so a repeat still happens with chance 1/6 × 1/6 = 1/36.
            // lastUsedGenerator starts null, so the first pick is never rerolled.
            generator = GetRandomQuestGenerator();
        }

        lastUsedGenerator = generator;
        // This increments the chosen generator's own index as well as this generator's.
        return generator.GenerateQuest();
    }

    /// <summary>
    /// Utilizes a random number that is between zero and one so that generators will be equally likely chosen.
    /// </summary>
    private IQuestGenerator GetRandomQuestGenerator()
    {
        float nextRNG = UnityEngine.Random.value;

        IQuestGenerator generator;
        // Six equal bands of Random.value; a value of exactly 1 falls to the last branch.
        if (nextRNG < 1 / 6f)
        {
            generator = moneyQuestGenerator;
        }
        else if (nextRNG < 2 / 6f)
        {
            generator = gemsQuestGenerator;
        }
        else if (nextRNG < 3 / 6f)
        {
            generator = productsQuestGenerator;
        }
        else if (nextRNG < 4 / 6f)
        {
            generator = manaQuestGenerator;
        }
        else if (nextRNG < 5 / 6f)
        {
            generator = feedDragonsQuestGenerator;
        }
        else
        { 
            generator = fendBanditsOffQuestGenerator;
        }

        return generator;
    }
}
