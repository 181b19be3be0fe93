using UnityEngine;

/// <summary>
/// A quest generator that generates quests to fend of bandits.
/// </summary>
public class FendBanditsOffQuestGenerator : AbstractQuestGenerator {
    /// <summary>
    /// Minimum count a new goal will be increased by.
    /// </summary>
    public int minAdd = 1;
    /// <summary>
    /// Maximum count a new goal will be increased by.
    /// </summary>
    public int maxAdd = 2;
    /// <summary>
    /// Initial bandits goal.
    /// </summary>
	public int startingValue = 5;
    /// <summary>
    /// The last fend bandit goal. Only used by code. Has to be public for unity.
    /// </summary>
    [HideInInspector]
	public int lastValue = 0;
    /// <summary>
    /// Icon to use for all bandits quests.
    /// </summary>
    public GameObject banditsIcon;
    /// <summary>
    /// Briefing to use for all bandits quests.
    /// </summary>
    public GameObject banditsBriefing;
    /// <summary>
    /// TextFieldName to use for all bandits quests.
    /// </summary>
    public string banditsBriefingTextFieldName;
    /// <summary>
    /// IconParentName to use for all bandits quests.
    /// </summary>
    public string banditsBriefingIconParentName;

    /// <summary>
    /// Restes the goal at the start of the game.
    /// </summary>
	void Start()
    {
        // Set in Start, so goals requested before Start runs grow from 0 instead.
        lastValue = startingValue;
	}

    /// <summary>
    /// Increments goal based on the configurations.
    /// </summary>
	private int GenerateAmount()
    {
        // Int Random.Range excludes its max, so the +1 makes maxAdd reachable. With defaults the
        // first goal is 6 or 7 and each later goal adds 1 or 2.
        int add = Random.Range(minAdd, maxAdd + 1);     //max is exclusive
        lastValue += add;
        return lastValue;
	}


    protected override AbstractQuest GenerateQuestRoutine()
    {
       // A fresh GameObject per quest; the generator keeps no reference to it.
       GameObject go = new GameObject();
       FendBanditsOffQuest quest = go.AddComponent<FendBanditsOffQuest>();

       quest.banditsGoal = GenerateAmount();

       // quest is suitable for generic briefing...
       quest.icon = banditsIcon;
       quest.descriptionKey = "fendOffEnoughBandits";

       quest.briefingPrefab = banditsBriefing;
       quest.genericBriefing = true;
       quest.genericBriefingTextFieldName = banditsBriefingTextFieldName;
       // The goal doubles as the briefing text, e.g. "6".
       quest.genericBriefingTextFieldText = "" + quest.banditsGoal;
       quest.genericBriefingItem = banditsIcon;
       quest.genericBriefingItemParentName = banditsBriefingIconParentName;

       return quest;
    }
}
