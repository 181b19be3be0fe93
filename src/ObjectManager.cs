/*
 * Lazily looks up and caches scene objects and singleton managers, so callers reach them through
 * properties without repeated searches. Each getter checks its field against null and only then
 * does its lookup: the type's own GetInstance or Instance, a search by GameObject name or path, or
 * a search by type. The result is stored for later reads. Because Unity's == reports destroyed
 * objects as null, a cached object that has been destroyed is looked up again on its next read.
 * Clear drops the cached references, so the next reads search again.
 */
using UnityEngine;
using System;


/// <summary>
/// Provides simple and fast access to static properties of the game's
/// gui elements like parts of the basket of the Jewelery.
/// </summary>
public class ObjectManager : MonoBehaviour
{

    /// <summary>
    /// Each field caches one lookup; null means not yet looked up, not found, destroyed or cleared.
    /// </summary>
    private GameObject productHandler;
    private GameObject moneyLabelJewelery;
    private GameObject jeweleryGems;
    private CaveGameManager caveGameManager;
    private CaveJewelerySwapManager caveJewelerySwapManager;
    private CaveSchoolSwapManager caveSchoolSwapManager;
    private EditManager editManager;
    private BuyingManager buyingManager;
    private SellingManager sellingManager;
    private QuestManager questManager;
    private TutorialManager tutorialManager;
    private ReminderManager reminderManager;
    private Wizard wizard;
    private AchievementManager achievementManager;
    private HeroEssenceManager heroEssenceManager;
    private DragonManager dragonManager;
    private CreatureManager creatureManager;
    private HeroManager heroManager;
    private ChestManager chestManager;
    private DifficultyManager difficultyManager;
    private Corrector corrector;
    private JeweleryGemManager jeweleryGemManager;
    private ExpertStarsManager expertStarsManager;
    private DebrisManager debrisManager;
    private JeweleryGemLabels jeweleryGemLabels;
    private Transform jeweleryBasket;
    private GameObject debrises;
    private GameObject nests;
    private GameObject creatureNests;
    private GameObject whispNests;
    private GameObject spawnPoints;
    private GameObject sweepingFloor;
    private Camera nightCamera;
    private Camera caveCamera;
    private Camera guiCamera;
    private Camera jeweleryCamera;
    private Camera schoolCamera;
    private GameObject nightFader;
    private GameObject editPlane;
    private GameObject editBorders;
    private GameObject cave;
    private GameObject caveNight;
    private GameObject gui;
    private GameObject jewelery;
    private GameObject school;
    private GameObject walkingArea;
    private GameObject racks;
    private GameObject manaTrees;
    private ChefScript chefScript;
    private Pauser pauser;


    public GameObject ProductHandler
    {
        get
        {
            if (productHandler == null)
            {
                // GameObject.Find only sees active objects; if nothing matches, the field stays
                // null and the search repeats on every read until it succeeds.
                productHandler = GameObject.Find("ProductHandler");
            }
            return productHandler;
        }
    }

    public GameObject MoneyLabelJewelery
    {
        get
        {
            if (moneyLabelJewelery == null)
            {
                // Names starting with @ are matched exactly, prefix included, so the scene object
                // must carry that name.
                moneyLabelJewelery = GameObject.Find("@MoneyLabelJewelery");
            }
            return moneyLabelJewelery;
        }
    }

    public GameObject JeweleryGems
    {
        get
        {
            if (jeweleryGems == null)
            {
                jeweleryGems = GameObject.Find("@JeweleryGems");
            }
            return jeweleryGems;
        }
    }

    public CaveGameManager CaveGameManager
    {
        get
        {
            if (caveGameManager == null)
            {
                // Delegates to the type's own GetInstance and caches whatever it returns, null
                // included, which triggers another call on the next read.
                caveGameManager = CaveGameManager.GetInstance();
            }
            return caveGameManager;
        }
    }

    public CaveJewelerySwapManager CaveJewelerySwapManager
    {
        get
        {
            if (caveJewelerySwapManager == null)
            {
                caveJewelerySwapManager = CaveJewelerySwapManager.GetInstance();
            }
            return caveJewelerySwapManager;
        }
    }

    public CaveSchoolSwapManager CaveSchoolSwapManager
    {
        get
        {
            if (caveSchoolSwapManager == null)
            {
                caveSchoolSwapManager = CaveSchoolSwapManager.GetInstance();
            }
            return caveSchoolSwapManager;
        }
    }

    public EditManager EditManager
    {
        get
        {
            if (editManager == null)
            {
                // The same GetInstance pattern as above; a null result is not cached, so each read
                // repeats the call until an instance exists.
                editManager = EditManager.GetInstance();
            }
            return editManager;
        }
    }

    public BuyingManager BuyingManager
    {
        get
        {
            if (buyingManager == null)
            {
                buyingManager = BuyingManager.GetInstance();
            }
            return buyingManager;
        }
    }

    public SellingManager SellingManager
    {
        get
        {
            if (sellingManager == null)
            {
                sellingManager = SellingManager.GetInstance();
            }
            return sellingManager;
        }
    }

    public QuestManager QuestManager
    {
        get
        {
            if (questManager == null)
            {
                // The quest and tutorial managers are reached through here by the initialization
                // code, which restores the quest or starts the tutorial.
                questManager = QuestManager.GetInstance();
            }
            return questManager;
        }
    }

    public TutorialManager TutorialManager
    {
        get
        {
            if (tutorialManager == null)
            {
                tutorialManager = TutorialManager.GetInstance();
            }
            return tutorialManager;
        }
    }

    public ReminderManager ReminderManager
    {
        get
        {
            if (reminderManager == null)
            {
                reminderManager = ReminderManager.GetInstance();
            }
            return reminderManager;
        }
    }

    public Wizard Wizard
    {
        get
        {
            if (wizard == null)
            {
                wizard = Wizard.GetInstance();
            }
            return wizard;
        }
    }

    /// <summary>
    /// The property name differs from its type: Achievements returns the AchievementManager.
    /// </summary>
    public AchievementManager Achievements
    {
        get
        {
            if (achievementManager == null)
            {
                achievementManager = AchievementManager.GetInstance();
            }
            return achievementManager;
        }
    }

    public HeroEssenceManager HeroEssenceManager
    {
        get
        {
            if (heroEssenceManager == null)
            {
                heroEssenceManager = HeroEssenceManager.GetInstance();
            }
            return heroEssenceManager;
        }
    }

    public DragonManager DragonManager
    {
        get
        {
            if (dragonManager == null)
            {
                dragonManager = DragonManager.GetInstance();
            }
            return dragonManager;
        }
    }

    public CreatureManager CreatureManager
    {
        get
        {
            if (creatureManager == null)
            {
                creatureManager = CreatureManager.GetInstance();
            }
            return creatureManager;
        }
    }

    public HeroManager HeroManager
    {
        get
        {
            if (heroManager == null)
            {
                heroManager = HeroManager.GetInstance();
            }
            return heroManager;
        }
    }

    public ChestManager ChestManager
    {
        get
        {
            if (chestManager == null)
            {
                chestManager = ChestManager.GetInstance();
            }
            return chestManager;
        }
    }

    /// <summary>
    /// The property name differs from its type, and unlike most getters here it reads a static
    /// Instance property instead of calling GetInstance.
    /// </summary>
    public DifficultyManager Difficulty
    {
        get
        {
            if (difficultyManager == null)
            {
                difficultyManager = DifficultyManager.Instance;
            }
            return difficultyManager;
        }
    }

    public Corrector Corrector
    {
        get
        {
            if (corrector == null)
            {
                corrector = Corrector.GetInstance();
            }
            return corrector;
        }
    }

    public JeweleryGemManager JeweleryGemManager
    {
        get
        {
            if (jeweleryGemManager == null)
            {
                jeweleryGemManager = JeweleryGemManager.GetInstance();
            }
            return jeweleryGemManager;
        }
    }
    
    public ExpertStarsManager ExpertStarsManager
    {
        get
        {
            if (expertStarsManager == null)
            {
                // This one and DebrisManager also read a static Instance property rather than
                // calling GetInstance.
                expertStarsManager = ExpertStarsManager.Instance;
            }
            return expertStarsManager;
        }
    }

    public DebrisManager DebrisManager
    {
        get
        {
            if (debrisManager == null)
            {
                debrisManager = DebrisManager.Instance;
            }
            return debrisManager;
        }
    }

    public JeweleryGemLabels JeweleryGemLabels
    {
        get
        {
            if (jeweleryGemLabels == null)
            {
                // The object must be active and present on the first read; if Find returns null,
                // the GetComponent call throws a NullReferenceException.
                jeweleryGemLabels = GameObject.Find("@JeweleryGemLabels").GetComponent<JeweleryGemLabels>();
            }
            return jeweleryGemLabels;
        }
    }

    public Transform JeweleryBasket
    {
        get
        {
            if (jeweleryBasket == null)
            {
                // A name containing a slash is treated as a hierarchy path, so this finds the
                // @basket child of an object named Jewelery.
                jeweleryBasket = GameObject.Find("Jewelery/@basket").transform;
            }
            return jeweleryBasket;
        }
    }

    public GameObject Debrises
    {
        get
        {
            if (debrises == null)
            {
                // Container whose Debris children are walked on restore to reapply their removal
                // status.
                debrises = GameObject.Find("@debrises");
            }
            return debrises;
        }
    }

    public GameObject Nests
    {
        get
        {
            if (nests == null)
            {
                // Parent that a fresh game's nest is placed under; the nest's local position is
                // measured from it.
                nests = GameObject.Find("Nests");
            }
            return nests;
        }
    }

    public GameObject CreatureNests
    {
        get
        {
            if (creatureNests == null)
            {
                creatureNests = GameObject.Find("CreatureNests");
            }
            return creatureNests;
        }
    }

    public GameObject WhispNests
    {
        get
        {
            if (whispNests == null)
            {
                // Hierarchy path: only a WhispNests object under an object named Cave matches.
                whispNests = GameObject.Find("Cave/WhispNests");
            }
            return whispNests;
        }
    }

    public GameObject SpawnPoints
    {
        get
        {
            if (spawnPoints == null)
            {
                spawnPoints = GameObject.Find("SpawnPoints");
            }
            return spawnPoints;
        }
    }

    public GameObject SweepingFloor
    {
        get
        {
            if (sweepingFloor == null)
            {
                sweepingFloor = GameObject.Find("SweepingFloor");
            }
            return sweepingFloor;
        }
    }

    public Camera NightCamera
    {
        get
        {
            if (nightCamera == null)
            {
                // Fetches the Camera component of the named object, so the object must be active
                // and present on the first read or this throws; the other camera getters below
                // follow the same rule.
                nightCamera = GameObject.Find("NightCamera").GetComponent<Camera>();
            }
            return nightCamera;
        }
    }

    public Camera CaveCamera
    {
        get
        {
            if (caveCamera == null)
            {
                caveCamera = GameObject.Find("CaveCamera").GetComponent<Camera>();
            }
            return caveCamera;
        }
    }

    public Camera GUICamera
    {
        get
        {
            if (guiCamera == null)
            {
                guiCamera = GameObject.Find("GUICamera").GetComponent<Camera>();
            }
            return guiCamera;
        }
    }

    public Camera JeweleryCamera
    {
        get
        {
            if (jeweleryCamera == null)
            {
                jeweleryCamera = GameObject.Find("JeweleryCamera").GetComponent<Camera>();
            }
            return jeweleryCamera;
        }
    }

    public Camera SchoolCamera
    {
        get
        {
            if (schoolCamera == null)
            {
                schoolCamera = GameObject.Find("SchoolCamera").GetComponent<Camera>();
            }
            return schoolCamera;
        }
    }

    public GameObject NightFader
    {
        get
        {
            if (nightFader == null)
            {
                // Looked up by plain name like the scene containers above, and cached until
                // destroyed or cleared.
                nightFader = GameObject.Find("NightFader");
            }
            return nightFader;
        }
    }

    public GameObject EditPlane
    {
        get
        {
            if (editPlane == null)
            {
                editPlane = GameObject.Find("EditPlane");
            }
            return editPlane;
        }
    }

    public GameObject EditBorders
    {
        get
        {
            if (editBorders == null)
            {
                // Another exact @-prefixed name; the search repeats on every read while it returns
                // null.
                editBorders = GameObject.Find("@EditBorders");
            }
            return editBorders;
        }
    }

    public GameObject Cave
    {
        get
        {
            if (cave == null)
            {
                cave = GameObject.Find("Cave");
            }
            return cave;
        }
    }

    public GameObject CaveNight
    {
        get
        {
            if (caveNight == null)
            {
                caveNight = GameObject.Find("CaveNight");
            }
            return caveNight;
        }
    }

    public GameObject Gui
    {
        get
        {
            if (gui == null)
            {
                // Returns the GUI scene object, not the GUIManager that Managers.Gui returns
                // despite the similar name.
                gui = GameObject.Find("GUI");
            }
            return gui;
        }
    }

    public GameObject Jewelery
    {
        get
        {
            if (jewelery == null)
            {
                jewelery = GameObject.Find("Jewelery");
            }
            return jewelery;
        }
    }

    public GameObject School
    {
        get
        {
            if (school == null)
            {
                // A leading slash limits the search to root-level objects, so only a top-level
                // School matches.
                school = GameObject.Find("/School");
            }
            return school;
        }
    }

    public GameObject WalkingArea
    {
        get
        {
            if (walkingArea == null)
            {
                // The scene object is named DragonWalkingArea even though the property is
                // WalkingArea.
                walkingArea = GameObject.Find("DragonWalkingArea");
            }
            return walkingArea;
        }
    }

    public GameObject Racks
    {
        get
        {
            if (racks == null)
            {
                // Parent for food racks; a fresh game places its first rack under it at a local
                // position.
                racks = GameObject.Find("Racks");
            }
            return racks;
        }
    }

    public GameObject ManaTrees
    {
        get
        {
            if (manaTrees == null)
            {
                // The container that ManaManager parents trees under and builds its tree list
                // from.
                manaTrees = GameObject.Find("ManaTrees");
            }
            return manaTrees;
        }
    }

    public ChefScript Chef
    {
        get
        {
            if (chefScript == null)
            {
                // A type search over loaded objects; it returns null when no ChefScript exists, a
                // case callers check for before using the chef.
                chefScript = (ChefScript) UnityEngine.Object.FindObjectOfType(typeof(ChefScript));
            }
            return chefScript;
        }

        set
        {
            // Lets other code replace or drop the cached chef; setting it to null makes the next
            // read search again.
            chefScript = value;
        }
    }

    public Pauser Pauser
    {
        get
        {
            // No lookup is done here: the getter returns only what the field holds.
            return pauser;
        }
    }


    /// <summary>
    /// Forget some references. Should be used only in controlled situations.
    /// </summary>
    public void Clear()
    {
        // After this, the next read of each property repeats its lookup; Pauser has no lookup, so
        // it stays null once cleared.
        caveGameManager = null;
        caveJewelerySwapManager = null;
        caveSchoolSwapManager = null;
        editManager = null;
        buyingManager = null;
        sellingManager = null;
        dragonManager = null;
        creatureManager = null;
        heroManager = null;
        chestManager = null;
        debrises = null;
        nests = null;
        creatureNests = null;
        whispNests = null;
        sweepingFloor = null;
        nightCamera = null;
        caveCamera = null;
        guiCamera = null;
        jeweleryCamera = null;
        schoolCamera = null;
        nightFader = null;
        cave = null;
        caveNight = null;
        gui = null;
        jewelery = null;
        school = null;
        moneyLabelJewelery = null;
        productHandler = null;
        walkingArea = null;
        chefScript = null;
        spawnPoints = null;
        racks = null;
        editPlane = null;
        editBorders = null;
        questManager = null;
        tutorialManager = null;
        achievementManager = null;
        heroEssenceManager = null;
        jeweleryGems = null;
        pauser = null;
        jeweleryGemManager = null;
        jeweleryGemLabels = null;
        manaTrees = null;
        wizard = null;
        jeweleryBasket = null;
        corrector = null;
        difficultyManager = null;
        reminderManager = null;
        expertStarsManager = null;
        debrisManager = null;
    }
}
