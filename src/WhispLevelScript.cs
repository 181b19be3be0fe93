using UnityEngine;

/// <summary>
/// Holds the per-level stats for a wisp and pushes them into its Whisp component. The upgrade flags
/// read in RefreshLevel pick the level.
/// </summary>
public class WhispLevelScript : MonoBehaviour 
{
    // Gameobjects which contain the different level particles, which represent the level of the whisps.
    public GameObject level1Particles;
    public GameObject level2Particles;
    public GameObject level3Particles;

    // Radius surrounding a whisp in which it'll gather gem pieces.
    public float gemGatheringRadiusLvl1 = 3.0f;
    public float gemGatheringRadiusLvl2 = 4.0f;
    public float gemGatheringRadiusLvl3 = 5.0f;

    // Radius surrounding a whisp in which it'll gather any dead hero remains.
    public float heroDropGatheringRadiusLvl1 = 3.0f;
    public float heroDropGatheringRadiusLvl2 = 4.0f;
    public float heroDropGatheringRadiusLvl3 = 5.0f;

    // Radius surrounding a whisp in which it'll kill heroes with.
    public float heroKillingRadiusLvl1 = 3.0f;
    public float heroKillingRadiusLvl2 = 4.0f;
    public float heroKillingRadiusLvl3 = 5.0f;

    // Effectiveness of the killing aura of the whisp.
    public int maxDamageLvl1 = 23;
    public int maxDamageLvl2 = 23;
    public int maxDamageLvl3 = 23;

    // Muahahaha! Distance affects killing aura effectiveness.
    public int minDamageLvl1 = 1;
    public int minDamageLvl2 = 1;
    public int minDamageLvl3 = 1;

    // Magic granted to a whisp it gathers/kills something with. Cloud splash, yeah!
    public float magicTimeBackLvl1 = 10.0f;
    public float magicTimeBackLvl2 = 12.0f;
    public float magicTimeBackLvl3 = 15.0f;

    private Whisp whisp;


    void Awake()
    {
        whisp = GetComponent<Whisp>();
    }


    // #############################################
    // Level Controlling Functions
    // #############################################
    public void ShowModelParticles()
    {
        level1Particles.SetActiveRecursively(false);
        level2Particles.SetActiveRecursively(false);
        level3Particles.SetActiveRecursively(false);

        whisp.ModelParticles.SetActiveRecursively(true);
    }

    public void RefreshLevel()
    {
        // Check the level, depending on the level, then set the matching particles and stats.
        // Once this is set, it's easier than getting and setting it all through script.
        if (Managers.Player.Whisp3Upgrade == true)
        {
            SetLevel3();
        }
        else if (Managers.Player.Whisp2Upgrade == true)
        {
            SetLevel2();
        }
        else
        {
            SetLevel1();
        }
    }

    private void SetLevel1()
    {
        SetLevel(level1Particles,
                 gemGatheringRadiusLvl1,
                 magicTimeBackLvl1,
                 heroDropGatheringRadiusLvl1,
                 heroKillingRadiusLvl1,
		 		 maxDamageLvl1,
                 minDamageLvl1);
    }

    private void SetLevel2()
    {
        SetLevel(level2Particles,
                 gemGatheringRadiusLvl2,
                 magicTimeBackLvl2,
                 heroDropGatheringRadiusLvl2,
                 heroKillingRadiusLvl2,
		 		 maxDamageLvl2,
                 minDamageLvl2);
    }

    private void SetLevel3()
    {
        SetLevel(level3Particles,
                 gemGatheringRadiusLvl3,
                 magicTimeBackLvl3,
                 heroDropGatheringRadiusLvl3,
                 heroKillingRadiusLvl3,
		 		 maxDamageLvl3,
                 minDamageLvl3);
    }

    private void SetLevel(GameObject levelParticles,
                          float gemGatheringRadius,
                          float magicTimeBack,
                          float heroDropGatheringRadius,
                          float heroKillingRadius,
                          int maxDamage,
                          int minDamage)
    {
        // This only records which particles belong to the level. They become visible when
        // ShowModelParticles runs.
        whisp.ModelParticles = levelParticles;
        whisp.MagicTimeBack = magicTimeBack;
        whisp.GemGatheringRadius = gemGatheringRadius;
        whisp.HeroDropGatheringRadius = heroDropGatheringRadius;
        whisp.HeroKillingRadius = heroKillingRadius;
        whisp.MaxDamage = maxDamage;
        whisp.MinDamage = minDamage;
    }
}
