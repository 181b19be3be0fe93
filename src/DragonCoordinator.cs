/*
 * Acts as the dragon's state machine, tying together the walk, sleep, hunger, gem, food-hunting,
 * level and fight components on the same object. Siblings report through C# events (hunger, gem,
 * ice cube, knight) and through Unity SendMessage calls that reach private methods such as
 * FoodFound, FoodPositionReached, NestPositionReached and LevelSet. Most handlers first test the
 * sleepCall, frozen, dead and fighting flags, so a late report cannot restart walking or gem
 * making in the wrong state. The box collider is also the click target for feeding a hungry
 * dragon. Two timers driven from Update recover from a feeding or a nest walk that does not
 * finish.
 */
using UnityEngine;

[RequireComponent(typeof(DragonFightingScript))]
[RequireComponent(typeof(HungerScript))]
[RequireComponent(typeof(MakeGemScript))]
[RequireComponent(typeof(SleepScript))]
[RequireComponent(typeof(DoubleModelController))]
[RequireComponent(typeof(DragonWalkScript))]
[RequireComponent(typeof(DragonLevelScript))]
[RequireComponent(typeof(FoodHunter))]
public class DragonCoordinator : MonoBehaviour {

    /// <summary>
    /// Raised from Die with the dragon's GameObject, before the object is scheduled for
    /// destruction.
    /// </summary>
    public event DragonDiedHandler DragonDiedEvent;
    
    /// <summary>
    /// Raised from CreateFood each time a click throws food for this dragon.
    /// </summary>
    public event DragonFoodSentHandler DragonFoodSentEvent;
    
    public delegate void DragonDiedHandler(GameObject dragon);
    
    public delegate void DragonFoodSentHandler(DragonCoordinator dragon);
    
    private DoubleModelController modelController;

    private DragonAnimator animator;

    private DragonWalkScript walk;
    private SleepScript sleep;
    private HungerScript hunger;
    private MakeGemScript gem;
    private FoodHunter hunter;
    private DragonLevelScript level;
    private DragonFightingScript fight;

    /// <summary>
    /// Set by Sleep and cleared by WakeUp; while it is set, the hunger, gem, food, freeze and fight
    /// handlers ignore their reports so the walk to the nest is not interrupted.
    /// </summary>
    private bool sleepCall;
    
    /// <summary>
    /// Armed in OnMouseDown when food is thrown and disarmed in Fed; if it runs out first,
    /// FixStarving lets the player throw food again.
    /// </summary>
    private Timer starvingFixTimer;
    /// <summary>
    /// Armed by Sleep and disarmed when the nest is reached or the dragon wakes; if it runs out,
    /// FixNightWalking calls Sleep again and restarts the walk to the nest.
    /// </summary>
    private Timer nightWalkerTimer;

    private float starvingFixTime = 10f;
    private float nightWalkerTime = 6f;

    /// <summary>
    /// Set by Die and never cleared; it blocks the hunger, gem, food, freeze and fight handlers on
    /// a dragon that is only waiting to be destroyed.
    /// </summary>
    private bool dead;

    private bool fighting;
    private KnightCoordinator knight;

    /// <summary>
    /// True from a click that throws food until FixStarving, FoodLost, Hunger or Unfreeze resets
    /// it; OnMouseDown throws nothing while it is set.
    /// </summary>
    private bool foodSent;
    public float foodThrowRadius = 2.5f;

    private bool frozen;
    private GameObject iceCube;

    public bool Sleeping { get { return sleep.Sleeping; } }
    public bool IsHungry { get { return hunger.IsHungry; } }
    public DragonLevelScript.DRAGON_LEVEL DragonLevel { get { return level.level; } }

    private void Awake() {
        walk = GetComponent<DragonWalkScript>();
        sleep = GetComponent<SleepScript>();
        hunger = GetComponent<HungerScript>();
        gem = GetComponent<MakeGemScript>();
        hunter = GetComponent<FoodHunter>();
        level = GetComponent<DragonLevelScript>();
        fight = GetComponent<DragonFightingScript>();
	    animator = gameObject.GetComponent<DragonAnimator>();
        modelController = gameObject.GetComponent<DoubleModelController>();

        hunger.Hunger += Hunger;
        hunger.Fed += Fed;

        gem.GemBeingMade += GemBeingMade;
        gem.GemMade += GemMade;

        // Both timers start inactive and tick only through Update below; the feeding and sleeping
        // paths arm them.
        starvingFixTimer = new Timer { Time = starvingFixTime, AutoOff = true };
        starvingFixTimer.TimeIsUpEvent += FixStarving;
        starvingFixTimer.Active = false;

        nightWalkerTimer = new Timer { Time = nightWalkerTime, AutoOff = true };
        nightWalkerTimer.TimeIsUpEvent += FixNightWalking;
        nightWalkerTimer.Active = false;
    }

    private void Update() {
        starvingFixTimer.Update(Time.deltaTime);
        nightWalkerTimer.Update(Time.deltaTime);
    }

    public void Restore() {
        gem.Restore();
    }

    /// <summary>
    /// Runs when thrown food did not lead to Fed within starvingFixTime (10 s by default). Clearing
    /// foodSent and restoring the collider lets the player click and throw again.
    /// </summary>
    private void FixStarving() {
        foodSent = false;
        MakeClickable();
        Debug.LogWarning("Fixing dragon starving!!!");
    }

    private void FixNightWalking() {
        Sleep();
        Debug.LogWarning("Fixing dragon night walking!!!");
    }

    /// <summary>
    /// Both nest helpers place the dragon on the nest point; this one makes it a child of the nest,
    /// and ParentBesideNest attaches it to the nest's parent instead.
    /// </summary>
    public void ParentUnderNest() {
        transform.parent = sleep.Nest.transform;
        transform.position = sleep.Nest.GetComponent<NestScript>().NestPoint.transform.position;
    }

    public void ParentBesideNest() {
        transform.parent = sleep.Nest.transform.parent;
        transform.position = sleep.Nest.GetComponent<NestScript>().NestPoint.transform.position;
    }

    /// <summary>
    /// Clears sleepCall first so the guarded handlers respond again, then halts any walk still
    /// under way and disarms the night-walker timer. Hunger and gem state are left to WokenUp's
    /// calls.
    /// </summary>
    public void WakeUp() {
        sleepCall = false;
        sleep.WakeUp();
        walk.Stop();
        nightWalkerTimer.Active = false;
    }

    /// <summary>
    /// The order matters: ice and fight end first because Unfreeze and StopFight start idle
    /// wandering, and the later WalkToNest clears the walk script's idle flag, which cancels that
    /// pending wander. Hunger, gems and food targeting then stop, the dragon becomes unclickable
    /// and the night-walker timer is armed.
    /// </summary>
    public void Sleep() {
        sleepCall = true;
        if (Frozen) {
            Destroy(IceCube);
            Unfreeze();
        }
        if (Fighting) StopFight();
        walk.WalkToNest();
        hunger.enabled = false;
        hunger.StopHunger();
        gem.Sleep();
        hunter.ReleaseTargetFood();
        MakeNonClickable();
        nightWalkerTimer.Active = true;
        UnregisterOnGamePause();
    }

    private void WokenUp() {
        hunger.WokenUp();
        gem.WokenUp();
        walk.IdleWaitAndGo();
    }

    /// <summary>
    /// While a gem is being made, the dragon stands still and hunger is paused; GemMade undoes
    /// both.
    /// </summary>
    private void GemBeingMade() {
        if (sleepCall || Frozen || dead || Fighting) return;
        walk.Stop();
        hunger.enabled = false;
    }

    /// <summary>
    /// A hungry dragon resumes the food it already targeted or searches for new food, and a fed one
    /// returns to idle wandering; hunger is re-enabled in every case that passes the guard.
    /// </summary>
    private void GemMade(Transform gem) {
        if (sleepCall || Frozen || dead || Fighting) return;
        if (hunger.IsHungry) {
            if (hunter.HasTargetFood()) FoodFound(hunter.TargerFood.gameObject);
            else hunter.LookForFood();
        }
        else walk.IdleWaitAndGo();
        hunger.enabled = true;
    }

    private void DeathFromHungerMessage() {
        Die();
    }

    private void AutoFeedMessage() {
        Managers.Food.RequestAutoFeed(this);
    }

    /// <summary>
    /// Ice and fight end first, which also unhooks the knight's run-away event. The dragon then
    /// leaves the dragon manager, plays its death animation and stops walking, hunger and gems.
    /// </summary>
    private void Die() {
        dead = true;

        if (Frozen) {
            Destroy(IceCube);
            Unfreeze();
        }
        if (Fighting) StopFight();

        Managers.Objects.DragonManager.UnregisterDragon(gameObject);

        animator.AnimDead();
        walk.Stop();

        hunger.enabled = false;
        hunger.StopHunger();
        gem.Interrupted = true;
        gem.enabled = false;

        if (DragonDiedEvent != null) DragonDiedEvent(gameObject);

        // The 4-second delay leaves the death animation visible before the object is removed.
        Destroy(gameObject, 4f);

		// Any dragon death sets the no-death achievement counter to -1.
		Managers.Objects.Achievements.NoDragonDeathInDays = -1;

        UnregisterOnGamePause();
    }

    /// <summary>
    /// Runs when hunger reports the dragon hungry. It searches for food, stops gem making, opens
    /// the click target and resets foodSent so that one throw is allowed. The pause hook is
    /// registered only for the hungry period; Fed, Sleep and Die remove it.
    /// </summary>
    private void Hunger(HungerScript hunger) {
        if (sleepCall || Frozen || dead || Fighting) return;
        hunter.LookForFood();
        gem.enabled = false;
        MakeClickable();
        foodSent = false;
        RegisterOnGamePause();
    }

    /// <summary>
    /// A meal counts even while the dragon is frozen or fighting, but only a free dragon resumes
    /// wandering and gem making. The target is released, the meal advances the level counter, the
    /// starving-fix timer is disarmed and the pause hook removed.
    /// </summary>
    private void Fed(HungerScript hunger) {
        if (sleepCall || dead) return;
        if(!Frozen && !Fighting) {
            walk.IdleWaitAndGo();
            gem.enabled = true;
        }
        hunter.ReleaseTargetFood();
        level.FoodEaten();
        starvingFixTimer.Active = false;
        Managers.Objects.DragonManager.TriggerDragonFed(gameObject);
        UnregisterOnGamePause();
    }

    private void FoodFound(GameObject food) {
        if (sleepCall || Frozen || Fighting || dead) return;
        walk.WalkToFood(food);
    }

    /// <summary>
    /// Sent by FoodHunter when the targeted food vanished and none other is available; a free
    /// dragon goes back to idle wandering and the player may throw food again.
    /// </summary>
    private void FoodLost() {
        if (sleepCall || dead) return;
        if (!Frozen && !Fighting) {
            walk.Stop();
            walk.IdleWaitAndGo();
        }
        foodSent = false;
        MakeClickable();
    }

    /// <summary>
    /// Called when the run toward food ends; a null food vanished during the run. Food more than
    /// 0.5 units away has moved, so food 1.2 units away starts another run through FoodFound. At
    /// 0.5 or less the dragon eats it and becomes unclickable.
    /// </summary>
    private void FoodPositionReached(GameObject food) {
        if (food == null) {
            FoodLost();
            return;
        }
        float dist = Vector3.Distance(transform.position, food.transform.position);
        if (dist > 0.5f) FoodFound(food);
        else {
            MakeNonClickable();
            hunger.Feed(food);
            modelController.FaceToRight();
        }
    }

    /// <summary>
    /// Sent by the walk script a frame after the nest walk ends, so the night-walker timer is no
    /// longer needed.
    /// </summary>
    private void NestPositionReached() {
        sleep.FallAsleep();
        nightWalkerTimer.Active = false;
    }

    /// <summary>
    /// Receives DragonLevelScript's LevelSet message on each level change, so gem making and fight
    /// health follow the level.
    /// </summary>
    private void LevelSet(DragonLevelScript.DRAGON_LEVEL level) {
        if(gem != null) gem.SetActualLevel(level);
        fight.SetActualLevel(level);
    }

    public bool Fighting { get { return fighting; } set { fighting = value; } }

    /// <summary>
    /// Hunger keeps running for a dragon that is already hungry and is paused otherwise. The knight
    /// is stored so StopFight can unhook HeroOnRun, which ends the fight if the knight flees.
    /// </summary>
    public void Fight(KnightCoordinator knight) {
        if (sleepCall || Fighting || Frozen || dead) return;
        Fighting = true;
        modelController.FaceTo(knight.transform.position);
        walk.Stop();
        if(!hunger.IsHungry) hunger.enabled = false;
        gem.enabled = false;
        gem.Interrupted = true;
        fight.Fight(knight);
        animator.AnimAttack(fight.AttackSpeed);
        knight.HeroOnRun += KnightRunsAway;
        this.knight = knight;
    }

    private void KnightRunsAway(AbstractHeroCoordinator knight) {
        knight.HeroOnRun -= KnightRunsAway;
        StopFight();
    }

    /// <summary>
    /// Starts the fight script's recovery. A frozen dragon keeps its components off, because
    /// Unfreeze restores them when the ice cracks; otherwise wandering, hunger and gems resume and
    /// FoodCreated sends a hungry dragon back to searching.
    /// </summary>
    public void StopFight() {
        Fighting = false;
        // Callers test Fighting before calling, since knight is read here without a null test.
        knight.HeroOnRun -= KnightRunsAway;
        knight = null;
        animator.StopAttack();
        fight.StopFight();
        if(!Frozen) {
            walk.IdleWaitAndGo();
            hunger.enabled = true;
            hunter.FoodCreated();
            gem.enabled = true;
            gem.Interrupted = false;
        }
    }

    /// <summary>
    /// A hit on a free dragon starts a fight with the attacker before the damage lands; a frozen
    /// dragon still takes the damage but does not fight back.
    /// </summary>
    public void GotHit(KnightCoordinator knight, float damage) {
        if (sleepCall || dead) return;
        if(!Fighting && !Frozen) Fight(knight);
        fight.GotHit(damage);
    }

    private void DiedFromKillMessage() {
        Die();
    }
    
    /// <summary>
    /// Clickability is switched by resizing the box collider rather than disabling it: a 3x3x3 box
    /// centred 1.5 units up covers the dragon, while MakeNonClickable shrinks it to 0.01 so clicks
    /// practically miss and keeps this centre.
    /// </summary>
    private void MakeClickable() {
        BoxCollider box = GetComponent<BoxCollider>();
        box.size = new Vector3(3f,3f,3f);
        box.center = new Vector3(0.5f,1.5f,0f);
    }

    private void MakeNonClickable() {
        BoxCollider box = GetComponent<BoxCollider>();
        box.size = new Vector3(0.01f, 0.01f, 0.01f);
    }

    public void OnMouseEnter() {
        if (!hunger.IsHungry) MakeNonClickable();
    }

    /// <summary>
    /// A click on a hungry dragon throws one piece of food from the rack if any remains and none is
    /// already on its way; that arms the starving-fix timer and shows a "-1" icon. With no food
    /// left, a localized notice appears above the dragon instead.
    /// </summary>
    public void OnMouseDown() {
        if (!hunger.IsHungry) {
            MakeNonClickable();
            return;
        }
        if(Managers.Food.HasAnyFood()) {
            if (!foodSent) {
                CreateFood();
                MakeNonClickable();
                starvingFixTimer.ResetTime();
                starvingFixTimer.Active = true;
                Transform info = PoolManager.Pools["Misc"].Spawn(Managers.Prefabs.foodInfoIcon, transform.position + new Vector3(0f, 1f, -1f), Quaternion.Euler(30f,0f,0f));
                info.GetComponent<GraphicalInfoText>().SetText("-1");
            }
        }
        else {
            Transform noMoreFood = PoolManager.Pools["Texts"].Spawn(Managers.Prefabs.infoTextSmall);
            noMoreFood.position = transform.position + new Vector3(0f, 1f, -1f);
            Languages.Instance.SimpleLocalization(noMoreFood.GetComponentInChildren<SpriteText>(), "noMoreFood");
            MakeNonClickable();
        }
    }

    public bool FoodSent { get { return foodSent; } }

    /// <summary>
    /// Example: insideUnitCircle (0.4, -0.2) scaled by 2.5 gives (1, -0.5); from a dragon at (3,
    /// 0.7, 4) the food lands at (4, 0, 2.5), with y on the ground and z moved one unit toward
    /// negative z.
    /// </summary>
    private void CreateFood() {
        foodSent = true;
        Vector2 rand = Random.insideUnitCircle;
        rand *= foodThrowRadius;
        Vector3 pos = transform.position + new Vector3(rand.x, 0f, rand.y);
        pos.y = 0f;
        pos.z -= 1f;
        Managers.Food.CreateFoodFromRack(pos);
        if(DragonFoodSentEvent != null) DragonFoodSentEvent(this);
    }

    public bool Frozen {
        get { return frozen; }
        set { frozen = value; }
    }

    /// <summary>
    /// Assigning a cube hooks its CubeCracked event to Unfreeze; Unfreeze unhooks it.
    /// </summary>
    public GameObject IceCube {
        get { return iceCube; }
        set {
            iceCube = value;
            iceCube.GetComponent<IceCube>().CubeCracked += Unfreeze;
        }
    }

    /// <summary>
    /// Returns false when the dragon is asleep, already frozen or dead, so the caller knows the
    /// freeze did not take; a fighting dragon can still be frozen.
    /// </summary>
    public bool Freeze() {
        if (sleepCall || Frozen || dead) return false;
        Frozen = true;

        walk.Stop();
        gem.Interrupted = true;
        gem.enabled = false;
        hunger.enabled = false;
        hunger.FreezeHungerBubble();
        hunter.ReleaseTargetFood();

        animator.FreezeAnimation();

        return true;
    }

    /// <summary>
    /// Runs when the cube cracks or directly from Sleep and Die. A hungry dragon gets a fresh click
    /// target and foodSent reset, because Freeze released its food target.
    /// </summary>
    private void Unfreeze() {
        if(IceCube != null) IceCube.GetComponent<IceCube>().CubeCracked -= Unfreeze;

        Frozen = false;
        animator.UnfreezeAnimation();

        if(!Fighting) {
            walk.IdleWaitAndGo();
            gem.Interrupted = false;
            gem.enabled = true;
            hunger.enabled = true;
            hunter.FoodCreated();
        }
        hunger.UnfreezeHungerBubble();
        if(hunger.IsHungry) {
            foodSent = false;
            MakeClickable();
        }
    }

    /// <summary>
    /// Keeps the hunger bubble frozen while the game is paused.
    /// </summary>
    private void GamePaused(bool paused) {
        if (paused) hunger.FreezeHungerBubble();
        else hunger.UnfreezeHungerBubble();
    }

    private void RegisterOnGamePause() {
        Managers.Gui.escapeMenu.GamePauseEvent += GamePaused;
    }

    private void UnregisterOnGamePause() {
        Managers.Gui.escapeMenu.GamePauseEvent -= GamePaused;
    }

}
