/*
 * Holds the dragon's growth level, which decides its size and material, counts meals toward the
 * next level and keeps the level as savingLevelInt for saving. Start waits for the save system to
 * finish loading before applying the stored level. Every level change goes through SetLevel, which
 * records the level for saving, marks that a dragon of this dragonOrder reached it and sends
 * LevelSet to the sibling components.
 */
using System.Collections;
using UnityEngine;

public class DragonLevelScript : MonoBehaviour {

    public Material babyMaterial;
    public Material normalMaterial;
    public Material adultMaterial;

    public float sizeLevel1 = 1f;
    public float sizeLevel2 = 1.3f;
    public float sizeLevel3 = 1.6899998f;

    public DRAGON_LEVEL level;
    public DRAGON_LEVEL maxAllowedLevel;
    /// <summary>
    /// Meals counted toward the next level; reset to 0 on each level-up.
    /// </summary>
    [HideInInspector]
    public int foodEaten;

    /// <summary>
    /// The First counts apply until some dragon of the same dragonOrder has reached that level;
    /// after that the smaller Others counts apply.
    /// </summary>
    public int foodToEatForLvl2First = 9;
    public int foodToEatForLvl2Others = 3;

    public int foodToEatForLvl3First = 9;
    public int foodToEatForLvl3Others = 3;

    public CHAPTER_DRAGON_ORDER dragonOrder;

    public AudioClip levelUpClip;

    [HideInInspector]
    public int savingLevelInt = 1; 

    public enum DRAGON_LEVEL {
        LEVEL_1,
        LEVEL_2,
        LEVEL_3
    }

    private void Start() {
        // Overrides any inspector value, so every dragon can grow to level 3.
        maxAllowedLevel = DRAGON_LEVEL.LEVEL_3;
        SaveGameManager.instance.CallWhenDoneLoading(LoadLevel);
    }

    private void SaveLevel() {
        if (level == DRAGON_LEVEL.LEVEL_1) {
            savingLevelInt = 1;
        }
        if (level == DRAGON_LEVEL.LEVEL_2) {
            savingLevelInt = 2;
        }
        if (level == DRAGON_LEVEL.LEVEL_3) {
            savingLevelInt = 3;
        }
    }

    /// <summary>
    /// A stored value outside 1 to 3 leaves level unchanged, and that level is then applied as
    /// usual.
    /// </summary>
    private void LoadLevel() {

        if (savingLevelInt == 1) { 
            level = DRAGON_LEVEL.LEVEL_1;
        }
        if (savingLevelInt == 2) {
            level = DRAGON_LEVEL.LEVEL_2;
        }
        if (savingLevelInt == 3) {
            level = DRAGON_LEVEL.LEVEL_3;
        }
        SetLevel(level);
    }

    public bool CanLevelUp() {
        return level < maxAllowedLevel;
    }

    private DRAGON_LEVEL GetHigherLevel() {
        if (level == DRAGON_LEVEL.LEVEL_1) return DRAGON_LEVEL.LEVEL_2;
        if (level == DRAGON_LEVEL.LEVEL_2) return DRAGON_LEVEL.LEVEL_3;
        Debug.LogError("No higher level exists");
        return DRAGON_LEVEL.LEVEL_3;
    }

    /// <summary>
    /// Unlike loading, a level-up does not snap the size: SetLevel is told to skip it and the view
    /// child is tweened to the new size over 0.5 s.
    /// </summary>
    public void LevelUp() {
        if (CanLevelUp()) {
            ShowLevelUpInfo();
            SetLevel(GetHigherLevel(), false);
            float size = GetSizeForLevel(level);
            iTween.ScaleTo(gameObject.transform.FindChild("view").gameObject,
                iTween.Hash("x", size, "y", size,
                "time", 0.5f, 
                "easetype", iTween.EaseType.easeInOutBack));
            SendMessage("LevelIncreased", level, SendMessageOptions.DontRequireReceiver);
        }
    }

    private void SetLevel(DRAGON_LEVEL level) {
        SetLevel(level, true);
    }

    private void SetLevel(DRAGON_LEVEL level, bool setSize) {
        if(setSize) {
            float size = GetSizeForLevel(level);
            transform.FindChild("view").localScale = new Vector3(size, size, 1f);
        }
        Material material = GetMaterialForLevel(level);
        foreach (SkinnedMeshRenderer renderer in GetComponentsInChildren<SkinnedMeshRenderer>()) {
            renderer.material = material;
        }
        this.level = level;
        SaveLevel();
        LogExistingLevel(level);
        SendMessage("LevelSet", this.level, SendMessageOptions.DontRequireReceiver);
    }

    private void LogExistingLevel(DRAGON_LEVEL level) {
        if (level == DRAGON_LEVEL.LEVEL_2) {
            Managers.Objects.DragonManager.SetDragonLvl2Exist(dragonOrder, true);
        }
        if (level == DRAGON_LEVEL.LEVEL_3) {
            Managers.Objects.DragonManager.SetDragonLvl3Exist(dragonOrder, true);
        }
    }

    private Material GetMaterialForLevel(DRAGON_LEVEL level) {
        if (level == DRAGON_LEVEL.LEVEL_1) return babyMaterial;
        if (level == DRAGON_LEVEL.LEVEL_2) return normalMaterial;
        return adultMaterial;
    }

    private float GetSizeForLevel(DRAGON_LEVEL level) {
        if (level == DRAGON_LEVEL.LEVEL_1) return sizeLevel1;
        if (level == DRAGON_LEVEL.LEVEL_2) return sizeLevel2;
        return sizeLevel3;
    }

    /// <summary>
    /// Example: a level-1 dragon whose order has no level-2 dragon yet needs 9 meals, passed
    /// through the difficulty setting. The meal that reaches the threshold resets the count and
    /// levels up, and at the top level nothing is counted.
    /// </summary>
    public void FoodEaten() {
        if (CanLevelUp()) {
            foodEaten++;
            if (foodEaten >= GetNecessaryFoodToLevelUp()) {
                foodEaten = 0;
                LevelUp();
            }
        }
    }

    private int GetNecessaryFoodToLevelUp() {
        if (level == DRAGON_LEVEL.LEVEL_1) {
            int foodNeeded = Managers.Objects.DragonManager.IsDragonLevel2Exist(dragonOrder)
                ? foodToEatForLvl2Others
                : foodToEatForLvl2First;
            return Managers.Objects.Difficulty.GetFoodToLevel(foodNeeded);
        }
        if (level == DRAGON_LEVEL.LEVEL_2) {
            int foodNeeded = Managers.Objects.DragonManager.IsDragonLevel3Exist(dragonOrder)
                ? foodToEatForLvl3Others
                : foodToEatForLvl3First;
            return Managers.Objects.Difficulty.GetFoodToLevel(foodNeeded);
        }
        // Level 3 has no next level; FoodEaten asks only while CanLevelUp holds.
        return 999;
    }
    
    private void ShowLevelUpInfo() {
        StartCoroutine(ShowLevelUpInfoCoroutine());
    }

    /// <summary>
    /// Plays the level-up clip and shows the level-up prefab two units above the dragon for 2
    /// seconds.
    /// </summary>
    private IEnumerator ShowLevelUpInfoCoroutine() {
        audio.clip = levelUpClip;
        audio.Play();
        Vector3 pos = transform.position + new Vector3(0f, 2f, 0f);
        Transform lvl = (Transform) Instantiate(Managers.Prefabs.dragonLevelUpPrefab, pos, Quaternion.identity);
        yield return new WaitForSeconds(2f);
        Destroy(lvl.gameObject);
    }

}
