using UnityEngine;

/// <summary>
/// A quest generator that creates feed dragon quests.
/// </summary>
public class FeedDragonsQuestGenerator : AbstractQuestGenerator {
    /// <summary>
    /// Minimum count a new goal will be increased by.
    /// </summary>
    public int minAdd = 2;
    /// <summary>
    /// Maximum count a new goal will be increased by.
    /// </summary>
    public int maxAdd = 3;
    /// <summary>
    /// Initial feed goal.
    /// </summary>
	public int startingValue = 10;
    /// <summary>
    /// The last goal. Only used by code. Has to be public for unity.
    /// </summary>
    [HideInInspector]
	public int lastValue = 0;
    /// <summary>
    /// Icon to be used for all feed dragon quests.
    /// </summary>
    public GameObject feedIcon;
    /// <summary>
    /// Briefing that will be used for all feed dragon quests.
    /// </summary>
    public GameObject feedBriefing;
    /// <summary>
    /// TextFieldName that will be used for all feed dragon quests.
    /// </summary>
    public string feedBriefingTextFieldName;
    /// <summary>
    /// IconParentName that will be used for all feed dragon quests.
    /// </summary>
    public string feedBriefingIconParentName;

    /// <summary>
    /// Resets the goal at the beginning of the game.
    /// </summary>
	void Start()
    {
        // Set in Start, so goals requested before Start runs grow from 0 instead.
        lastValue = startingValue;
	}

    /// <summary>
    /// Increases the goal.
    /// </summary>
	private int GenerateAmount()
    {
        // Int Random.Range excludes its max, hence the +1. With defaults the first goal is 12 or
        // 13, never startingValue itself, and each later goal adds 2 or 3.
        int add = Random.Range(minAdd, maxAdd + 1);     //max is exclusive
        lastValue += add;
        return lastValue;
	}


    protected override AbstractQuest GenerateQuestRoutine()
    {
       // A fresh GameObject per quest; the generator keeps no reference to it.
       GameObject go = new GameObject();
       FeedDragonsQuest quest = go.AddComponent<FeedDragonsQuest>();

       quest.feedGoal = GenerateAmount();

       // quest is suitable for generic briefing
       quest.icon = feedIcon;
       quest.descriptionKey = "feedEnoughDragons";

       quest.briefingPrefab = feedBriefing;
       quest.genericBriefing = true;
       quest.genericBriefingTextFieldName = feedBriefingTextFieldName;
       // The goal doubles as the briefing text, e.g. "12".
       quest.genericBriefingTextFieldText = "" + quest.feedGoal;
       quest.genericBriefingItem = feedIcon;
       quest.genericBriefingItemParentName = feedBriefingIconParentName;

       return quest;
    }
}
