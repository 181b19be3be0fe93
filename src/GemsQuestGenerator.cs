using UnityEngine;

/// <summary>
/// Phase one hands out each gem type once in a semi-random order with an independent amount; phase
/// two picks types at random with a slowly rising amount.
/// </summary>
public class GemsQuestGenerator : AbstractQuestGenerator {

    /// <summary>
    /// Determines if the gem amount should decrease ando or not.
    /// </summary>
    public bool phaseOne = true;
    /// <summary>
    /// Minimum count of gems a new goal will be increased by.
    /// </summary>
    public int phaseOneGemsAmountMin = 5;
    /// <summary>
    /// Maximum count of gems a new goal will be increased by.
    /// </summary>
    public int phaseOneGemsAmountMax = 10;
    /// <summary>
    /// Gem types that are used for phase one.
    /// </summary>
    public GEM_TYPE[] gems;
    /// <summary>
    /// Mark if gems already have been used or not for. Only used by code. Has to be public for unity.
    /// </summary>
    public bool[] usedGems;
    /// <summary>
    /// Minimum number that the goal will be increased by after last and second last gem type quest has been started again.
    /// </summary>
    public int phaseTwoGemsAddMin;
    /// <summary>
    /// Maximum number that the goal will be increased by after last and second last gem type quest has been started again.
    /// </summary>
    public int phaseTwoGemsAddMax = 1;
    /// <summary>
    /// Last gem amount of phase two.
    /// </summary>
    private int lastGemsAmountPhaseTwo;
    /// <summary>
    /// After this goal phase two will start.
    /// </summary>
    public int startPhaseTwoGemAmount = 10;
    /// <summary>
    /// Icons to use together with the gem quests.
    /// </summary>
    public GameObject[] gemIcons;
    /// <summary>
    /// Briefing to use together with the gem quests.
    /// </summary>
    public GameObject gemsBriefing;
    /// <summary>
    /// TextFieldName to use together with the gem quests.
    /// </summary>
    public string gemsBriefingTextFieldName;
    /// <summary>
    /// IconParentName to use together with the gem quests.
    /// </summary>
    public string gemsBriefingIconParentName;

    void Start()
    {
        // Phase two continues from startPhaseTwoGemAmount, so with defaults its first goal is 10
        // or 11.
        lastGemsAmountPhaseTwo = startPhaseTwoGemAmount;
    }

    /// <summary>
    /// Determins the next gem type.
    /// </summary>
    private GEM_TYPE GetNextGemTypePhaseOne()
    {
        int i = 0;

        // Placeholder only; every path below assigns type before returning.
        GEM_TYPE type = GEM_TYPE.GEM_1A;

        GEM_TYPE backUpType = GEM_TYPE.GEM_1A;

        bool foundANewGem = false;
        bool foundABackUpGem = false;
        int indexOfBackUpGem = 0;

        // usedGems must be at least as long as gems. Only the first two unused entries matter: the
        // first is taken on a coin flip, otherwise the second is taken outright. Example: with A,
        // B and C unused, the result is A or B at one half each.
        while (i < gems.Length && !foundANewGem)
        {
            if (!usedGems[i])
            {
                if (!foundABackUpGem)
                {
                    // first found gem is used as backup
                    backUpType = gems[i];
                    indexOfBackUpGem = i;
                    foundABackUpGem = true;
                    if (Random.value < 0.5f)
                    {
                        type = gems[i];
                        usedGems[i] = true;
                        foundANewGem = true;
                    }
                }
                else
                {
                    // another gem has been foundv but we need one only
                    type = gems[i];
                    usedGems[i] = true;
                    foundANewGem = true;
                }
            }       
            
            i++;
        }

        if (!foundANewGem)
        {
            // backup gem used
            if (foundABackUpGem)
            {
                // No second unused gem existed, so the first one is taken after all.
                type = backUpType;
                usedGems[indexOfBackUpGem] = true;
                foundANewGem = true;
            }
            else
            {
                // phase one is over
                type =  GetNextGemTypePhaseTwo();
                // All gems are used: this call already returns a random type, and every later call
                // stays in phase two.
                foundANewGem = true;
                phaseOne = false;
            }
        }
        return type;
    }

    private GEM_TYPE GetNextGemTypePhaseTwo()
    {
        return gems[Random.Range(0, gems.Length)];
    }

    /// <summary>
    /// Determines the next gem type of gem quest phase.
    /// </summary>
    private GEM_TYPE GetNextGemType()
    {
        return phaseOne ? GetNextGemTypePhaseOne() : GetNextGemTypePhaseTwo();
    }

    private int GetNextAmountPhaseOne()
    { 
        // Phase one amounts do not accumulate: 5 to 10 with defaults, the +1 making the max
        // inclusive.
        return Random.Range(phaseOneGemsAmountMin, phaseOneGemsAmountMax + 1);
    }

    private int GetNextAmountPhaseTwo()
    {
        int add = Random.Range(phaseTwoGemsAddMin, phaseTwoGemsAddMax + 1);
        // Phase two amounts accumulate; with a minimum add of 0 a goal can repeat.
        lastGemsAmountPhaseTwo += add;

        return lastGemsAmountPhaseTwo;
    }

    /// <summary>
    /// Determines new goal amount.
    /// </summary>
    private int GetNextAmount()
    {
        return phaseOne? GetNextAmountPhaseOne() : GetNextAmountPhaseTwo();
    }

    /// <summary>
    /// Determines a gem icon based on the gem type.
    /// </summary>
    private GameObject GetCorrespondingGemIcon(GEM_TYPE type)
    {
        for (int i = 0; i < gems.Length; i++)
        {
            if (gems[i] == type)
            {
                return gemIcons[i];
            }

        }
        // gemIcons is parallel to gems and must be at least as long; a type not in gems falls back
        // to the first icon.
        return gemIcons[0];
    }

    protected override AbstractQuest GenerateQuestRoutine()
    {
        GameObject go = new GameObject();
        MakeGemsQuest quest = go.AddComponent<MakeGemsQuest>();
        // The amount is drawn before the type, so the quest whose type ends phase one still gets a
        // phase one amount; phase two amounts start with the next quest.
        quest.gemsGoal = GetNextAmount();
        quest.type = GetNextGemType();
        quest.removeAtComplete = true;

        // if we have a quest of this type we can resolve it from outside
        quest.icon = GetCorrespondingGemIcon(quest.type);
        quest.descriptionKey = "collectEnoughGems";

        quest.briefingPrefab = gemsBriefing;
        quest.genericBriefing = true;
        quest.genericBriefingTextFieldName = gemsBriefingTextFieldName;
        quest.genericBriefingTextFieldText = "" + quest.gemsGoal;
        quest.genericBriefingItem = quest.icon;
        quest.genericBriefingItemParentName = gemsBriefingIconParentName;

        return quest;
    }
}
