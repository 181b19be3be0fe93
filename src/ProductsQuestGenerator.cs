using UnityEngine;

/// <summary>
/// A quest generator that generates QUESTs that are about creating a valuable that fits the Quest configurations.
/// </summary>
public class ProductsQuestGenerator : AbstractQuestGenerator{

    /// <summary>
    /// Minimum number that the goal will be increased by after last and second last goal quest has been started again.
    /// </summary>
    public int productsAddMin;
    /// <summary>
    /// Maximum number that the goal will be increased by after last and second last goal quest has been started again.
    /// </summary>
    public int productsAddMax = 1;
    /// <summary>
    /// Last goal.
    /// </summary>
    private int lastProductsAmount;
    /// <summary>
    /// Initial goal.
    /// </summary>
	public int startProductsAmount = 3;
    /// <summary>
    /// Array of products to choose from.
    /// </summary>
    public PRODUCT_TYPE[] products;
    /// <summary>
    /// Array of product levels to choose from.
    /// </summary>
    public PRODUCT_LVL[] productLvls;
    /// <summary>
    /// Array of icons that correlates with the product type and with product levels.
    /// </summary>
    public Icons[] productIcons;
    /// <summary>
    /// Briefing to use with the product quests.
    /// </summary>
    public GameObject productsBriefing;
    /// <summary>
    /// TextFieldName to use with the product quests.
    /// </summary>
    public string productsBriefingTextFieldName;
    /// <summary>
    /// IconParentName to use with the product quests.
    /// </summary>
    public string productsBriefingIconParentName;

    void Start()
    {
        // Set in Start, so amounts requested before Start runs grow from 0 instead.
        lastProductsAmount = startProductsAmount;
    }

    /// <summary>
    /// Picks the next valuable type randomly.
    /// </summary>
    private PRODUCT_TYPE GetNextProductType()
    { 
        // Each type is equally likely; products must not be empty.
        return products[UnityEngine.Random.Range(0, products.Length)];
    }

    /// <summary>
    /// Increases the goal and returns the new goal.
    /// </summary>
    private int GetNextAmount()
    {
        // Amounts accumulate: with defaults the first goal is 3 or 4 and each later one is 0 or 1
        // higher, so a goal can repeat.
        lastProductsAmount += UnityEngine.Random.Range(productsAddMin, productsAddMax + 1);

        return lastProductsAmount;
    }

    /// <summary>
    /// Picks the next product level randomly.
    /// </summary>
    private PRODUCT_LVL GetNextLvl()
    {
        return productLvls[UnityEngine.Random.Range(0, productLvls.Length)];
    }

    /// <summary>
    /// Picks a valuable icon based on its type and level or returns the first item of productsIcon array if the type is not known.
    /// </summary>
    private GameObject GetCorrespondingProductIcon(PRODUCT_TYPE type, PRODUCT_LVL lvl)
    {
        // productIcons is indexed by the type's position in products, and each lvlIcons by the
        // level's position in productLvls; both must be at least that long.
        int indexOfType = 0;
        int indexOfLvl = 0;
        // The loops do not stop at a match, so with duplicate entries the last one wins; an
        // unknown type or level keeps index 0.
        for (int i = 0; i < products.Length; i++)
        {
            if (products[i] == type)
            {
                indexOfType = i;
            }

        }

        for (int i = 0; i < productLvls.Length; i++)
        {
            if (productLvls[i] == lvl)
            {
                indexOfLvl = i;
            }

        }

        return productIcons[indexOfType].lvlIcons[indexOfLvl];

    }

    protected override AbstractQuest GenerateQuestRoutine()
    {
        GameObject go = new GameObject();
        MakeProductsQuest quest = go.AddComponent<MakeProductsQuest>();
        quest.numberOfArtifacts = GetNextAmount();            //misleading naming, we actually have products  but the game is named that way
        quest.productType = GetNextProductType();
        quest.productLevel = GetNextLvl();
        // Any level at or above the drawn one counts toward the goal.
        quest.includeHigherLevels = true;

        // if we have a quest of this type we can resolve it from outside
        quest.icon = GetCorrespondingProductIcon(quest.productType, quest.productLevel);
        quest.descriptionKey = "makeEnoughProducts";

        quest.briefingPrefab = productsBriefing;
        quest.genericBriefing = true;
        quest.genericBriefingTextFieldName = productsBriefingTextFieldName;
        quest.genericBriefingTextFieldText = "" + quest.numberOfArtifacts;
        quest.genericBriefingItem = quest.icon;
        quest.genericBriefingItemParentName = productsBriefingIconParentName;

        return quest;
    }
}
