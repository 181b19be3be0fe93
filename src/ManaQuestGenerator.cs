using UnityEngine;

/// <summary>
/// Mana goals start low, grow by minAdd to maxAdd per quest and stop at maxValue.
/// </summary>
public class ManaQuestGenerator : AbstractQuestGenerator {

    /// <summary>
    /// Minimum number that the goal will be increased by after last and second last goal quest has been started again.
    /// </summary>
    public int minAdd;
    /// <summary>
    /// Maximum number that the goal will be increased by after last and second last goal quest has been started again.
    /// </summary>
    public int maxAdd = 1;
    /// <summary>
    /// Initial goal.
    /// </summary>
	public int startingValue = 1;
    /// <summary>
    /// Maximum goal that can be reached. Should correlate to the maximum amount of mana pots.
    /// </summary>
    public int maxValue = 16;
    /// <summary>
    /// The last mana goal. Only used by code. Has to be public for unity.
    /// </summary>
    [HideInInspector]
    public int lastValue = 0;
    /// <summary>
    /// Icon to use together with the mana quests.
    /// </summary>
    public GameObject manaIcon;
    /// <summary>
    /// Briefing to use together with the mana quests.
    /// </summary>
    public GameObject manaBriefing;
    /// <summary>
    /// TextFieldName to use together with the mana quests.
    /// </summary>
    public string manaBriefingTextFieldName;
    /// <summary>
    /// IconParentName to use together with the mana quests.
    /// </summary>
    public string manaBriefingIconParentName;

    void Start()
    {
        // Set in Start, so goals requested before Start runs grow from 0 instead.
        lastValue = startingValue;
    }

    private int GenerateAmount()
    {
        // With defaults the first goal is 1 or 2 and each later goal adds 0 or 1, so the same goal
        // can repeat.
        int add = Random.Range(minAdd, maxAdd + 1);     //max is exclusive
        lastValue += add;

        // Once the cap is reached every later goal equals maxValue: 16 plus 1 stays 16.
        lastValue = Mathf.Min(lastValue, maxValue);

        return lastValue;
    }

    protected override AbstractQuest GenerateQuestRoutine()
    {
        GameObject go = new GameObject();
        CollectManaQuest quest = go.AddComponent<CollectManaQuest>();
        quest.manaGoal = GenerateAmount();
        // The quest takes the goal amount of mana away when it resolves.
        quest.removeAtComplete = true;

        // if we have a quest of this type we can resolve it from outside
        quest.icon = manaIcon;
        quest.descriptionKey = "collectEnoughMana";

        quest.briefingPrefab = manaBriefing;
        quest.genericBriefing = true;
        quest.genericBriefingTextFieldName = manaBriefingTextFieldName;
        quest.genericBriefingTextFieldText = "" + quest.manaGoal;
        quest.genericBriefingItem = manaIcon;
        quest.genericBriefingItemParentName = manaBriefingIconParentName;

        return quest;
    }
}
