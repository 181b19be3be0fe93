/*
 * A whisp holds per-level stats that WhispLevelScript writes through its properties. Magic spends
 * them on an area effect around its position: gems and hero drops within their radii are picked
 * up, and heroes within the killing radius take damage that falls off with distance. Each Magic
 * call also adds MagicTimeBack to a static pool that all whisps share. The first whisp to add
 * elects itself, and its Update hands the pooled total to the clock shortly after. The private
 * show, hide and facing methods toggle the eyes, shadow and collider.
 */
using System.Collections.Generic;
using UnityEngine;

public class Whisp : MonoBehaviour 
{
    public PlayMakerFSM fsm;

    public Transform eyes;

    public GameObject shadow;

    private WhispLevelScript level;

    private GameObject modelParticles;

    /// <summary>
    /// Static, so one election flag covers every Whisp instance; it is cleared only when the
    /// elected whisp reports the pooled time.
    /// </summary>
    private static bool magicWhispElected = false;

    private float gemGatheringRadius = 3.0f;

    private float heroDropGatheringRadius = 3.0f;

    private float heroKillingRadius = 3.0f;

    private int maxDamage = 23;

    private int minDamage = 1;

    // Whether it gathers its current killed hero's drop first or not.
    public bool gatherCurrentlyKilledHeroDrop = false;

    private float magicTimeBack = 10.0f;

    private SphereCollider sCollider;

    private float normalRadius;

    private float timeToReturnTime = 0.0f;

    private bool iAmMagicWhisp = false;

    /// <summary>
    /// Static pool that every whisp's MagicTime adds to; for example, three level 1 whisps casting
    /// together add 30 seconds before it is reported.
    /// </summary>
    private static float timeToReturn = 0.0f;


    public float GemGatheringRadius
    {
        get { return gemGatheringRadius; }
        set { gemGatheringRadius = value; }
    }

    public float HeroDropGatheringRadius
    {
        get { return heroDropGatheringRadius; }
        set { heroDropGatheringRadius = value; }
    }

    public float HeroKillingRadius
    {
        get { return heroKillingRadius; }
        set { heroKillingRadius = value; }
    }


    public int MaxDamage
    {
        get { return maxDamage; }
        set { maxDamage = value; }
    }

    public int MinDamage
    {
        get { return minDamage; }
        set { minDamage = value; }
    }


    public float MagicTimeBack
    {
        get { return magicTimeBack; }
        set { magicTimeBack = value; }
    }

    public GameObject ModelParticles
    {
        get { return modelParticles; }
        set { modelParticles = value; }
    }


    void Start()
    {
        level = GetComponent<WhispLevelScript>();
        sCollider = GetComponent<SphereCollider>();
        // Kept so HideWhisp can shrink the collider and ShowWhisp can restore it.
        normalRadius = sCollider.radius;

        // Either upgrade event reapplies the stats, so the properties change without recreating
        // the whisp.
        Managers.Player.Whisp2Upgraded += RefreshLevel;
        Managers.Player.Whisp3Upgraded += RefreshLevel;

        RefreshLevel();
    }

    private void RefreshLevel()
    {
        level.RefreshLevel();
    }


    // #############################################
    // Level Functions
    // #############################################
    public void HookMe()
    {
        level.ShowModelParticles();
        Managers.Gui.clock.FinishIsImmediate += NightIsImmediate;
    }

    public void UnhookMe()
    {
        Managers.Gui.clock.FinishIsImmediate -= NightIsImmediate;
    }

    /// <summary>
    /// While hooked, a FinishIsImmediate from the clock sends EXPLODE to the FSM; UnhookMe removes
    /// the handler.
    /// </summary>
    private void NightIsImmediate()
    {
        fsm.Fsm.Event("EXPLODE");
    }





    public void Magic()
    {
        MagicTime();
        MagicGems();
        // The flag only changes the order: when it is set, heroes are damaged before drops are
        // swept, so drops present after the kill step are the ones gathered.
        if (gatherCurrentlyKilledHeroDrop)
        {
            MagicHeroKill();
            MagicHeroDrop();
        }
        else
        {
            MagicHeroDrop();
            MagicHeroKill();
        }
    }

    private void MagicTime()
    {
        timeToReturn = timeToReturn + MagicTimeBack;
        if (!magicWhispElected)
        {
            iAmMagicWhisp = true;
            magicWhispElected = true;
            // Set this, as when the Whisp who managed to gather the killed hero is magic, it will return an extremely
            // small amount of time afterwards.
            timeToReturnTime = 0.0f;
        }
    }

    private void MagicGems()
    {
        IList<GemPickUp> gemPickUps = new List<GemPickUp>();
        foreach (GemPickUp c in Managers.Objects.SweepingFloor.GetComponentsInChildren<GemPickUp>())
        {
            gemPickUps.Add(c);
        }

        foreach (GemPickUp gemPickUp in gemPickUps)
        {
            if (IsItemInRange(gemPickUp.transform, GemGatheringRadius))
            {
                gemPickUp.TryToPickUp();
            }
        }
    }

    private void MagicHeroDrop()
    {
        IList<HeroDropItemScript> heroDropObjects = new List<HeroDropItemScript>();
        foreach (HeroDropItemScript c in Managers.Objects.SweepingFloor.GetComponentsInChildren<HeroDropItemScript>())
        {
            heroDropObjects.Add(c);
        }

        foreach (HeroDropItemScript heroDropObject in heroDropObjects)
        {
            if (IsItemInRange(heroDropObject.transform, HeroDropGatheringRadius))
            {
                // OnMouseDown is called directly, giving each in-range drop the same handling as a
                // click.
                heroDropObject.OnMouseDown();
            }
        }
    }

    private void MagicHeroKill()
    {
        foreach (AbstractHeroCoordinator hero in Managers.Objects.HeroManager.GetAllHeroes())
        {
            if (IsItemInRange(hero.transform, HeroKillingRadius))
            {
                // Example with radius 3 and damage 1 to 23: a hero 1.5 away gives fraction 0.5, so
                // damage is 23 - 0.5 * 22 = 12, and a hero at distance 0 takes 23.
                int damage = ComputeDamage(hero.transform, HeroKillingRadius, 
                                           MinDamage, MaxDamage);
                hero.HeroHit(damage);
            }
        }
    }

    private bool IsItemInRange(Transform t, float radius)
    {
        // The test is strictly less than, so an item exactly on the radius is out of range.
        return Vector3.Distance(t.position, transform.position) < radius;
    }

    private int ComputeDamage(Transform t, float radius, int minDamage, int maxDamage)
    {
        float distance = Vector3.Distance(t.position, transform.position);
		float fraction = distance / radius;
		float range = maxDamage - minDamage;
		float damageFloat = maxDamage - (fraction * range);
		
		return Mathf.Clamp(Mathf.RoundToInt(damageFloat), minDamage, maxDamage);
    }

    void Update()
    {
        if (iAmMagicWhisp)
        {
			timeToReturnTime += Time.deltaTime;
	        // Waiting just over 0.1 s lets other whisps' Magic calls in that window add to
	        // timeToReturn before the elected whisp sends the total and clears both the pool and
	        // the election.
	        if (timeToReturnTime > 0.1f)
	        {
                Managers.Gui.clock.ReturnTimeAnimated(timeToReturn);
                magicWhispElected = false;
                iAmMagicWhisp = false;
                timeToReturn = 0;
            }
        }
    }


    // #############################################
    // Whisp Animation Calls from PlayMaker
    // #############################################
    private void WalkingLeft()
    {
        // The left and right facings mirror each other: the x offset flips sign, and for the right
        // facing the eyes are rolled 180 degrees about z.
        eyes.localPosition = new Vector3(-0.1f, 1.22f, -0.7f);
        eyes.eulerAngles = new Vector3(30, 0, 0);
    }

    private void WalkingRight()
    {
        eyes.localPosition = new Vector3(0.1f, 1.22f, -0.7f);
        eyes.eulerAngles = new Vector3(30, 0, 180);
    }

    private void ShowWhisp()
    {
        eyes.gameObject.SetActiveRecursively(true);
        shadow.SetActiveRecursively(true);
        sCollider.radius = normalRadius;
        sCollider.enabled = true;
        RefreshLevel();
    }

    private void HideWhisp()
    {
        eyes.gameObject.SetActiveRecursively(false);
        shadow.SetActiveRecursively(false);
        // While hidden, the collider is both shrunk and disabled; ShowWhisp restores normalRadius
        // and reapplies the level stats.
        sCollider.radius = 0.01f;
        sCollider.enabled = false;
    }
}
