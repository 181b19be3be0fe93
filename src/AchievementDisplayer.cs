/*
 * Shows a timed popup and plays a sound whenever AchievementManager raises one of fourteen
 * achievement events. Start waits ignoranceTime seconds and then subscribes one handler per event.
 * Each handler passes its own prefab and enable flag to ShowAchievement, which spawns the popup,
 * plays the sound and schedules the popup's destruction. The handlers run synchronously inside the
 * manager's stat setters, so a popup appears in the same frame its stat crosses the threshold.
 */
using UnityEngine;
using System.Collections;

public class AchievementDisplayer : MonoBehaviour
{
    /// <summary>
    /// Played through this GameObject's AudioSource each time a popup is spawned, so the component
    /// needs an AudioSource on the same object.
    /// </summary>
    public AudioClip achievementEarnedSound = null;

    /// <summary>
    /// Every popup spawns at this world position, so achievements earned close together overlap
    /// here.
    /// </summary>
    public Vector3 achievementPosition = Vector3.zero;
    /// <summary>
    /// Seconds each spawned popup lives before the delayed Destroy removes it.
    /// </summary>
    public float achievementShowTime = 3.0f;

    /// <summary>
    /// One popup prefab per achievement; the Show handlers pair each prefab with the matching
    /// Active flag below.
    /// </summary>
    public GameObject achievementGemsInNightPrefab = null;
    public GameObject achievementHeroesChainedPrefab = null;
    public GameObject achievementMoneyInNightPrefab = null;
    public GameObject achievementGemsCollectedPrefab = null;
    public GameObject achievementMoneyEarnedPrefab = null;
    public GameObject achievementNoDragonDeathPrefab = null;
    public GameObject achievementWormPrefab = null;
    public GameObject achievementVoodooDollPrefab = null;
    public GameObject achievementGameCompletedPrefab = null;
    public GameObject achievementDebrisPrefab = null;
    public GameObject achievementPopulationPrefab = null;
    public GameObject achievementTrollKillsPrefab = null;
    public GameObject achievementJewelsForgedPrefab = null;
    public GameObject achievementBonusLevelCompletedPrefab = null;

    /// <summary>
    /// When a flag is false, the event is still received, but ShowAchievement returns early, so
    /// nothing appears or plays.
    /// </summary>
    public bool achievementGemsInNightActive = true;
    public bool achievementHeroesChainedActive = true;
    public bool achievementMoneyInNightActive = true;
    public bool achievementGemsCollectedActive = true;
    public bool achievementMoneyEarnedActive = true;
    public bool achievementNoDragonDeathActive = true;
    public bool achievementWormActive = true;
    public bool achievementVoodooDollActive = true;
    public bool achievementGameCompletedActive = true;
    public bool achievementDebrisActive = true;
    public bool achievementPopulationActive = true;
    public bool achievementTrollKillsActive = true;
    public bool achievementJewelsForgedActive = true;
    public bool achievementBonusLevelCompletedActive = true;

    float ignoranceTime = 1.0f; // ignore the AchievementEvents for some time to prevent showing an earned achievement by incrementing a stat

    /// <summary>
    /// Runs as a coroutine, so subscribing happens only after the delay. Events raised during that
    /// time are not queued, and those achievements never show. If GetInstance returns null, the
    /// first subscription throws a NullReferenceException.
    /// </summary>
    IEnumerator Start()
    {
        yield return new WaitForSeconds(ignoranceTime);
        AchievementManager achiManager = AchievementManager.GetInstance();
        achiManager.AchievementGemsUsedInNightEarned 		+= new AchievementManager.AchievementEarnedHandler(ShowGemsInNightAchievement);
        achiManager.AchievementHeroesChainedInRowEarned 	+= new AchievementManager.AchievementEarnedHandler(ShowHeroesChainedAchievement);
        achiManager.AchievementMoneyEarnedInNightEarned 	+= new AchievementManager.AchievementEarnedHandler(ShowMoneyInNightAchievement);
        achiManager.AchievementGemsCollectedEarned 			+= new AchievementManager.AchievementEarnedHandler(ShowGemsCollectedAchievement);
        achiManager.AchievementMoneyEarnedEarned 			+= new AchievementManager.AchievementEarnedHandler(ShowMoneyEarnedAchievement);
        achiManager.AchievementNoDragonDeathInDaysEarned 	+= new AchievementManager.AchievementEarnedHandler(ShowNoDragonDeathAchievement);
        achiManager.AchievementWormFoundEarned 				+= new AchievementManager.AchievementEarnedHandler(ShowWormAchievement);
        achiManager.AchievementVoodooDollEarned 			+= new AchievementManager.AchievementEarnedHandler(ShowVoodooDollAchievement);
        achiManager.AchievementGameCompletedEarned 			+= new AchievementManager.AchievementEarnedHandler(ShowGameCompletedAchievement);
        achiManager.AchievementDebrisRemovedEarned 			+= new AchievementManager.AchievementEarnedHandler(ShowDebrisAchievement);
        achiManager.AchievementCavePopulationEarned 		+= new AchievementManager.AchievementEarnedHandler(ShowPopulationAchievement);
        achiManager.AchievementTrollKillsEarned 			+= new AchievementManager.AchievementEarnedHandler(ShowTrollKillsAchievement);
        achiManager.AchievementJewelsForgedEarned 			+= new AchievementManager.AchievementEarnedHandler(ShowJewelsForgedAchievement);
        achiManager.AchievementBonusLevelCompletedEarned 	+= new AchievementManager.AchievementEarnedHandler(ShowBonusLevelCompletedAchievement);
    }

    /// <summary>
    /// Each handler takes no arguments to match AchievementEarnedHandler and only forwards its
    /// prefab and flag.
    /// </summary>
    void ShowGemsInNightAchievement()
    {
        ShowAchievement(achievementGemsInNightPrefab, achievementGemsInNightActive);
    }

    void ShowHeroesChainedAchievement()
    {
        ShowAchievement(achievementHeroesChainedPrefab, achievementHeroesChainedActive);
    }

    void ShowMoneyInNightAchievement()
    {
        ShowAchievement(achievementMoneyInNightPrefab, achievementMoneyInNightActive);
    }

    void ShowGemsCollectedAchievement()
    {
        ShowAchievement(achievementGemsCollectedPrefab, achievementGemsCollectedActive);
    }

    void ShowMoneyEarnedAchievement()
    {
        ShowAchievement(achievementMoneyEarnedPrefab, achievementMoneyEarnedActive);
    }

    void ShowNoDragonDeathAchievement()
    {
        ShowAchievement(achievementNoDragonDeathPrefab, achievementNoDragonDeathActive);
    }

    void ShowWormAchievement()
    {
        ShowAchievement(achievementWormPrefab, achievementWormActive);
    }

    void ShowVoodooDollAchievement()
    {
        ShowAchievement(achievementVoodooDollPrefab, achievementVoodooDollActive);
    }

    void ShowGameCompletedAchievement()
    {
        ShowAchievement(achievementGameCompletedPrefab, achievementGameCompletedActive);
    }

    void ShowDebrisAchievement()
    {
        ShowAchievement(achievementDebrisPrefab, achievementDebrisActive);
    }

    void ShowPopulationAchievement()
    {
        ShowAchievement(achievementPopulationPrefab, achievementPopulationActive);
    }

    void ShowTrollKillsAchievement()
    {
        ShowAchievement(achievementTrollKillsPrefab, achievementTrollKillsActive);
    }

	void ShowJewelsForgedAchievement()
    {
        ShowAchievement(achievementJewelsForgedPrefab, achievementJewelsForgedActive);
    }

    void ShowBonusLevelCompletedAchievement()
    {
        ShowAchievement(achievementBonusLevelCompletedPrefab, achievementBonusLevelCompletedActive);
    }

    void ShowAchievement(GameObject achievementPrefab, bool active)
    {
        // Skipped for disabled achievements and whenever the loaded scene is named MainMenu.
        if (!active || Application.loadedLevelName.Equals("MainMenu"))
            return;

        GameObject achievement = (GameObject)Instantiate(achievementPrefab, achievementPosition, Quaternion.identity);

        // Assigning the clip and calling Play restarts the sound, so a second achievement shortly
        // after restarts it from the beginning instead of layering a second copy.
        audio.clip = achievementEarnedSound;
        audio.Play();

        // The popup reference is not stored anywhere, so this delayed Destroy is the only thing
        // that removes the popup.
        Destroy(achievement, achievementShowTime);
    }
}
