/*
 * Provides static access to the manager components that sit on the same GameObject.
 * RequireComponent makes Unity add each listed manager alongside this one. Awake caches those
 * managers into static fields, which the read-only properties return. The properties are null
 * until this Awake has run, so other scripts need to read them from Start or later.
 */
using UnityEngine;

[RequireComponent(typeof(ManaManager))]
[RequireComponent(typeof(PlayerManager))]
[RequireComponent(typeof(GameManager))]
[RequireComponent(typeof(ObjectManager))]
[RequireComponent(typeof(FoodManager))]
[RequireComponent(typeof(PrefabManager))]
[RequireComponent(typeof(GUIManager))]
[RequireComponent(typeof(AudioManager))]
[RequireComponent(typeof(GemManager))]
[RequireComponent(typeof(DisplayManager))]
public class Managers : MonoBehaviour
{

    // Private caches for fast access
    private static PlayerManager playerManager;
    /// <summary>
    /// The fields are static, so every script shares the same references without holding a Managers
    /// instance.
    /// </summary>
    private static GameManager gameManager;
    private static ObjectManager objectManager;
    private static FoodManager foodManager;
    private static PrefabManager prefabManager;
    private static GUIManager guiManager;
    private static AudioManager audioManager;
    private static GemManager gemManager;
    private static DisplayManager displayManager;
    private static ManaManager manaManager;

    public static PlayerManager Player
    {
        get { return playerManager; }
    }
    public static GameManager Game
    {
        get { return gameManager; }
    }
    public static ObjectManager Objects
    {
        get { return objectManager; }
    }
    public static FoodManager Food
    {
        get { return foodManager; }
    }
    public static PrefabManager Prefabs
    {
        get { return prefabManager; }
    }
    public static GUIManager Gui
    {
        get { return guiManager; }
    }
    public static AudioManager Audio
    {
        get { return audioManager; }
    }
    public static GemManager Gems
    {
        get { return gemManager; }
    }
    public static DisplayManager Display
    {
        get { return displayManager; }
    }
    public static ManaManager Mana
    {
        get { return manaManager; }
    }
    private void Awake()
    {
        // These are overwritten on every Awake, so if several Managers exist, the last one to wake
        // supplies all the references.
        playerManager = GetComponent<PlayerManager>();
        gameManager = GetComponent<GameManager>();
        objectManager = GetComponent<ObjectManager>();
        foodManager = GetComponent<FoodManager>();
        manaManager = GetComponent<ManaManager>();
        prefabManager = GetComponent<PrefabManager>();
        guiManager = GetComponent<GUIManager>();
        audioManager = GetComponent<AudioManager>();
        gemManager = GetComponent<GemManager>();
        displayManager = GetComponent<DisplayManager>();
        manaManager = GetComponent<ManaManager>();
    }
}
