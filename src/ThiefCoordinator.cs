/*
 * Runs a thief's mission. GoOnMission picks a random chest and sends the walker there sneaking.
 * ChestReached, sent by the walking script, opens the chest and starts the stealing timer; when
 * that fires, ChestLooted takes the chest's gems, clears it and sends the thief running.
 * HeroKilled drops any loot as pickable gems and makes the thief run away, and reaching the exit
 * raises the left event and destroys the thief. Start wires the components and creates the timer,
 * so it must run before Update or GoOnMission.
 */
using UnityEngine;

[RequireComponent(typeof(ThiefAnimator))]
[RequireComponent(typeof(ThiefWalkingScript))]
[RequireComponent(typeof(HeroKillingScript))]
public class ThiefCoordinator : AbstractHeroCoordinator
{
    private ThiefAnimator anim;
    private ThiefWalkingScript walk;
    /// <summary>
    /// Runs only between ChestReached and either ChestLooted or RunAway.
    /// </summary>
    private Timer stealingTimer;

    public float stealingTime = 2;

    private GameObject targetChest = null;
    /// <summary>
    /// hasLoot is true only after ChestLooted took from a non-empty chest. loot holds a count per
    /// gem index, and DropLoot passes each index to CreateNewGem.
    /// </summary>
    private bool hasLoot = false;
    private int[] loot = null;

    void Start()
    {
        anim = GetComponent<ThiefAnimator>();
        abAnim = anim;
        walk = GetComponent<ThiefWalkingScript>();
        abWalk = walk;

        stealingTimer = new Timer { AutoOff = true, Time = stealingTime };
        stealingTimer.TimeIsUpEvent += ChestLooted;
        stealingTimer.Active = false;
    }

    void Update()
    {
        stealingTimer.Update(Time.deltaTime);
    }

    public override void GoOnMission(WayPoint[] startingWaypoints)
    {
        targetChest = Managers.Objects.ChestManager.GetRandomChest();
        // With no chest available, the thief removes itself without raising any hero event.
        if (targetChest == null)
        {
            Destroy(gameObject);
            return;
        }
        walk.WalkToChest(startingWaypoints, targetChest.transform);
        anim.AnimSneak();
    }

    //SendMessage event from ThiefWalkingScript
    private void ChestReached()
    {
        targetChest.GetComponent<Chest>().AnimOpen();
        anim.AnimSteal();
        stealingTimer.Active = true;
    }

    //SendMessage event from ThiefWalkingScript
    private void RunAwayReached()
    {
        TriggerHeroLeft();

        DestroyElectricHero();

        Destroy(gameObject, 0.5f);
    }

    private void ChestLooted()
    {
        Chest chestScr = targetChest.GetComponent<Chest>();
        chestScr.AnimClose();

        // Checked before the chest is cleared, so the bag animation reflects real loot.
        hasLoot = chestScr.GetNumberOfGemsInChest() > 0;
        if (hasLoot)
            anim.AnimRunBag();
        else
            anim.AnimRun();

        walk.RunAway();

        loot = chestScr.GetAllGems();
        chestScr.ClearGems();

        // Cleared so a later RunAway does not close this chest again.
        targetChest = null;

        Managers.Objects.ChestManager.TriggerGemCountChanged();
    }

    /// <summary>
    /// Loot is dropped before hasLoot is cleared, so the gems fall and the thief then runs off
    /// empty-handed.
    /// </summary>
    protected override void HeroKilled()
    {
        base.HeroKilled();
        
        DropLoot();
        hasLoot = false;

        CreateHeroEssence();
        RunAway();
    }

    /// <summary>
    /// Message handler: picks the bag or plain hit animation to match the loot and pauses walking.
    /// </summary>
    private void HeroHitMessage()
    {
        if (hasLoot)
            anim.AnimHitBag();
        else
            anim.AnimHit();

        walk.Pause();
    }

    /// <summary>
    /// Stops any steal in progress and closes a chest that is still targeted, then runs off. Unlike
    /// ChestLooted, it passes true to walk.RunAway.
    /// </summary>
    public override void RunAway()
    {
        MakeThiefNonClickable();

        stealingTimer.Active = false;

        if (targetChest != null)
            targetChest.GetComponent<Chest>().AnimClose();

        if (hasLoot)
            anim.AnimRunBag();
        else
            anim.AnimRun();

        walk.RunAway(true);

        TriggerHeroOnRun();
    }

    private void MakeThiefNonClickable()
    {
        // A 0.01 cube leaves the thief almost nothing to be clicked on.
        this.GetComponentInChildren<BoxCollider>().size = new Vector3(0.01f, 0.01f, 0.01f);
    }

    private void DropLoot()
    {
        // loot stays null until ChestLooted, and this guard keeps it from being read before then.
        if (!hasLoot)
            return;

        for (int i = 0; i < loot.Length; i++)
        {
            DropGems(i, loot[i]);
        }
    }

    private void DropGems(int gemIndex, int count)
    {
        for (int i = 0; i < count; i++)
            DropGem(gemIndex);
    }

    /// <summary>
    /// Each gem lands at a random point within one unit of the thief on the ground plane, parented
    /// to the sweeping floor, with its scale animation played and pickup enabled.
    /// </summary>
    private void DropGem(int gemIndex)
    {
        Transform gem = Managers.Gems.CreateNewGem(gemIndex);

        gem.parent = Managers.Objects.SweepingFloor.transform;

        Vector2 offset = Random.insideUnitCircle;
        Vector3 offset3D = new Vector3(offset.x, 0, offset.y);
        gem.position = transform.position + offset3D;

        gem.gameObject.animation.Play("gemScale");
        gem.gameObject.GetComponent<GemPickUp>().enabled = true;
    }
}
