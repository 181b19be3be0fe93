using UnityEngine;

/// <summary>
/// A quest generator that generates quests that are about making a certain amount of money.
/// </summary>
public class MoneyQuestGenerator : AbstractQuestGenerator {

    /// <summary>
    /// Minimum number that the goal will be increased by after last and second last goal quest has been started again.
    /// </summary>
    public int minAdd = 10;
    /// <summary>
    /// Maximum number that the goal will be increased by after last and second last goal quest has been started again.
    /// </summary>
    public int maxAdd = 50;
    /// <summary>
    /// Initial goal.
    /// </summary>
	public int startingValue = 100;
    /// <summary>
    /// The last money goal. Only used by code. Has to be public for unity.
    /// </summary>
    [HideInInspector]
	public int lastValue = 0;
    /// <summary>
    /// Icon to use together with the money quests.
    /// </summary>
    public GameObject moneyIcon;
    /// <summary>
    /// Briefing to use together with the money quests.
    /// </summary>
    public GameObject moneyBriefing;
    /// <summary>
    /// TextFieldName to use together with the money quests.
    /// </summary>
    public string moneyBriefingTextFieldName;
    /// <summary>
    /// IconParentName to use together with the money quests.
    /// </summary>
    public string moneyBriefingIconParentName;

    void Start()
    {
        // Set in Start, so goals requested before Start runs grow from 0 instead.
        lastValue = startingValue;
    }

    private int GenerateAmount()
    {
        // The raw add spans minAdd to maxAdd + 8 so that flooring to tens still reaches maxAdd:
        // with defaults 10 to 58 becomes 10, 20, 30, 40 or 50, the last slightly less likely with
        // 9 raw values instead of 10.
        int add = Random.Range(minAdd, maxAdd + 9);     //max is exclusive
        int add10s = add / 10;
        add10s *= 10;
        // Goals stay multiples of ten while startingValue is one; with defaults the first goal is
        // 110 to 150.
        lastValue += add10s;

        return lastValue;
    }

    protected override AbstractQuest GenerateQuestRoutine()
    {
       GameObject go = new GameObject();
       MakeMoneyQuest quest = go.AddComponent<MakeMoneyQuest>();
       quest.moneyGoal = GenerateAmount();
       quest.removeAtComplete = true;

       // quest is suitable for generic briefing
       quest.icon = moneyIcon;
       quest.descriptionKey = "earnEnoughGold";

       quest.briefingPrefab = moneyBriefing;
       quest.genericBriefing = true;
       quest.genericBriefingTextFieldName = moneyBriefingTextFieldName;
       quest.genericBriefingTextFieldText = "" + quest.moneyGoal;
       quest.genericBriefingItem = moneyIcon;
       quest.genericBriefingItemParentName = moneyBriefingIconParentName;

       return quest;
    }
}
