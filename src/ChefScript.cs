/*
 * Runs a chef that cooks food on a timer and drops it into the cave when clicked. Start wires
 * components, food slots and upgrade events, sets recharge time and material for the current
 * upgrade, then disables itself, so Update's countdown only runs after WakeUp. When the countdown
 * ends, food spawns on 3, 5 or 7 slots, the collider grows to take clicks and ChefRecharged fires;
 * OnMouseDown then sends the food to random walking-area points, fires ChefDischarged and restarts
 * cooking. Shop messages ItemBought, ItemBuyingCancelled and ItemSold update the buy button and
 * drop the upgrade handlers.
 */
using System;

#pragma warning disable 1591


/// <summary>
/// Chef class handles the main chef logic (food production, upgrading, animation).
/// </summary>
[UnityEngine.RequireComponent(typeof(ChefAnimator))]
public class ChefScript : UnityEngine.MonoBehaviour
{
    public delegate void ChefHandler();

    /// <summary>
    /// ChefRecharged fires each time food becomes ready; ChefDischarged fires when food is sent,
    /// before it leaves the slots.
    /// </summary>
    public event ChefHandler ChefRecharged;

    public event ChefHandler ChefDischarged;

    // Requred materials for indication chef upgrade
    public UnityEngine.Material chef1Material;
    public UnityEngine.Material chef2Material;
    public UnityEngine.Material chef3Material;

    /// <summary>
    /// Recharge seconds per upgrade level, chosen by RefreshLevel; with these defaults level 3
    /// waits 20 seconds instead of 30.
    /// </summary>
    public float rechardeTimeLvl1 = 30f;
    public float rechardeTimeLvl2 = 25f;
    public float rechardeTimeLvl3 = 20f;

    //--------------------------------------------------------------------
    // PRIVATE
    //--------------------------------------------------------------------
    private float timeToRechared;
    /// <summary>
    /// Start replaces this 10 through RefreshLevel before the first countdown, since every branch
    /// there assigns rechargeTime.
    /// </summary>
    private float rechargeTime = 10f;

    /// <summary>
    /// True while food waits on the slots; it stops the countdown in Update and lets OnMouseDown
    /// send the food.
    /// </summary>
    public bool recharged;

    //---------------------------------------------------------------------
    // INIT
    //---------------------------------------------------------------------
    private ChefAnimator animator;
    private UnityEngine.ParticleEmitter emitter;
    private UnityEngine.BoxCollider bCollider;

    /// <summary>
    /// Slot children found by name; slots 1 to 3 always get food, 4 and 5 need Chef2Upgrade, 6 and
    /// 7 need Chef3Upgrade.
    /// </summary>
    private UnityEngine.Transform foodPosition1;
    private UnityEngine.Transform foodPosition2;
    private UnityEngine.Transform foodPosition3;
    private UnityEngine.Transform foodPosition4;
    private UnityEngine.Transform foodPosition5;
    private UnityEngine.Transform foodPosition6;
    private UnityEngine.Transform foodPosition7;
    private ManualTrigger trigger;

    /// <summary>
    /// Set by Sleep and cleared by WakeUp; while true, clicks are ignored even with food ready.
    /// </summary>
    private bool sleeping = false;

    /// <summary>
    /// Initialises this instance.
    /// </summary>
    private void Start()
    {
        this.SetUpComponentReferences();
        this.SetUpFoodPositions();
        this.SetupLevelEvents();

        // Must run before the next line so the first countdown uses the level's time, for example
        // 25 seconds with only Chef2Upgrade.
        this.RefreshLevel();
        this.timeToRechared = this.rechargeTime;

        // Disabled so Update does not tick; the countdown waits for WakeUp.
        this.enabled = false;
    }

    private void SetUpComponentReferences()
    {
        this.animator = this.GetComponent<ChefAnimator>();
        this.emitter = this.GetComponentInChildren<UnityEngine.ParticleEmitter>();
        this.trigger = this.GetComponent<ManualTrigger>();
    }

    /// <summary>
    /// Setups the food positions.
    /// </summary>
    private void SetUpFoodPositions()
    {
        this.bCollider = this.GetComponent<UnityEngine.BoxCollider>();

        this.foodPosition1 = this.transform.FindChild("FoodPosition1");
        this.foodPosition2 = this.transform.FindChild("FoodPosition2");
        this.foodPosition3 = this.transform.FindChild("FoodPosition3");
        this.foodPosition4 = this.transform.FindChild("FoodPosition4");
        this.foodPosition5 = this.transform.FindChild("FoodPosition5");
        this.foodPosition6 = this.transform.FindChild("FoodPosition6");
        this.foodPosition7 = this.transform.FindChild("FoodPosition7");
    }

    /// <summary>
    /// Setups the level handler events.
    /// </summary>
    private void SetupLevelEvents()
    {
        // These subscriptions are removed again by ItemBuyingCancelled and ItemSold.
        Managers.Player.Chef2Upgraded += RefreshLevel;
        Managers.Player.Chef3Upgraded += RefreshLevel;
    }


    /// <summary>
    /// Refreshes the level model and properties (called when the ChefLevels are upgraded).
    /// </summary>
    private void RefreshLevel()
    {
        UnityEngine.SkinnedMeshRenderer[] skinnedRendererComponents;

        // Level 3 is tested first, so with both upgrade flags set the level 3 time and material
        // win. An upgrade changes rechargeTime at once, but a countdown already running keeps its
        // value until the next reset.
        if (Managers.Player.Chef3Upgrade)
        {
            this.rechargeTime = this.rechardeTimeLvl3;

            skinnedRendererComponents = this.GetComponentsInChildren<UnityEngine.SkinnedMeshRenderer>();
            foreach (UnityEngine.SkinnedMeshRenderer skinnedRenderer in skinnedRendererComponents)
            {
                skinnedRenderer.material = this.chef3Material;
            }
        }
        else if (Managers.Player.Chef2Upgrade)
        {
            this.rechargeTime = this.rechardeTimeLvl2;

            skinnedRendererComponents = this.GetComponentsInChildren<UnityEngine.SkinnedMeshRenderer>();
            foreach (UnityEngine.SkinnedMeshRenderer skinnedRenderer in skinnedRendererComponents)
            {
                skinnedRenderer.material = this.chef2Material;
            }
        }
        else
        {
            this.rechargeTime = this.rechardeTimeLvl1;

            skinnedRendererComponents = this.GetComponentsInChildren<UnityEngine.SkinnedMeshRenderer>();
            foreach (UnityEngine.SkinnedMeshRenderer skinnedRenderer in skinnedRendererComponents)
            {
                skinnedRenderer.material = this.chef1Material;
            }
        }
    }

    /// <summary>
    /// Updates the timer for food production.
    /// </summary>
    private void Update()
    {
        if (!this.recharged)
        {
            this.timeToRechared -= UnityEngine.Time.deltaTime;
            // With a 30-second recharge at 60 frames per second this fires after about 1800
            // frames; any time past zero is dropped when the timer is reset.
            if (this.timeToRechared <= 0.0f)
            {
                // Reset here so the next cycle uses the current rechargeTime; it only starts
                // counting down once SendFood clears recharged.
                this.timeToRechared = this.rechargeTime;

                this.CreateReadyFood();
                this.animator.AnimFinishCooking();
                this.emitter.emit = true;
                this.recharged = true;
                // Enlarging the collider is what lets OnMouseDown receive clicks; while cooking it
                // is shrunk to almost nothing.
                MakeClickable();

                if (this.ChefRecharged != null)
                {
                    this.ChefRecharged();
                }
                this.trigger.SendTriggerOnManually();
            }
        }
    }

    /// <summary>
    /// Restores chef's status when loading the game.
    /// </summary>
    public void Restore()
    {
        // Reparents the chef under the cave object; its timer and recharged state are left
        // unchanged.
        this.transform.parent = Managers.Objects.Cave.transform;
    }

    /// <summary>
    /// Creates ready food at all food positions.
    /// </summary>
    private void CreateReadyFood()
    {
        this.CreateReadyFood(this.foodPosition1);
        this.CreateReadyFood(this.foodPosition2);
        this.CreateReadyFood(this.foodPosition3);

        // The two upgrade checks are independent, so with both set food appears on all seven
        // slots, and with only Chef3Upgrade on five (1 to 3, 6 and 7).
        if (Managers.Player.Chef2Upgrade)
        {
            this.CreateReadyFood(this.foodPosition4);
            this.CreateReadyFood(this.foodPosition5);
        }

        if (Managers.Player.Chef3Upgrade)
        {
            this.CreateReadyFood(this.foodPosition6);
            this.CreateReadyFood(this.foodPosition7);
        }
    }

    /// <summary>
    /// Creates the ready food at defined position.
    /// </summary>
    /// <param name="position">The position.</param>
    private void CreateReadyFood(UnityEngine.Transform position)
    {
        UnityEngine.Transform food = PoolManager.Pools["Misc"].Spawn(Managers.Prefabs.foodPrefab);
        // Parenting to the slot with a zero local position puts the food exactly on it, which is
        // also how SendFoodFromPosition finds it later.
        food.parent = position;
        food.localPosition = UnityEngine.Vector3.zero;
    }

    /// <summary>
    /// Drops the food to the cave.
    /// </summary>
    private void SendFood()
    {
        // Cleared first so Update resumes counting from the timer left at rechargeTime.
        this.recharged = false;

        if (this.ChefDischarged != null)
        {
            this.ChefDischarged();
        }

        this.SendFoodFromPosition(this.foodPosition1);
        this.SendFoodFromPosition(this.foodPosition2);
        this.SendFoodFromPosition(this.foodPosition3);

        if (Managers.Player.Chef2Upgrade)
        {
            this.SendFoodFromPosition(this.foodPosition4);
            this.SendFoodFromPosition(this.foodPosition5);
        }

        if (Managers.Player.Chef3Upgrade)
        {
            this.SendFoodFromPosition(this.foodPosition6);
            this.SendFoodFromPosition(this.foodPosition7);
        }
    }

    /// <summary>
    /// Sends one food from defined position.
    /// </summary>
    /// <param name="foodPosition">The food position.</param>
    private void SendFoodFromPosition(UnityEngine.Transform foodPosition)
    {
        // Slots without a FoodScript child are skipped; each food gets its own random point in the
        // walking area.
        FoodScript food = foodPosition.gameObject.GetComponentInChildren<FoodScript>();
        if (food)
        {
            UnityEngine.Vector3 position = Managers.Objects.WalkingArea.GetComponent<Area>().GetRandomPositionFromArea();
            Managers.Food.CreateFoodFromChef(food.gameObject, position);
        }
    }


    /// <summary>
    /// Triggers when mouse is pressed
    /// </summary>
    public void OnMouseDown()
    {
        // Clicks work only with food ready and the chef awake; Sleep enlarges the collider, but
        // the sleeping check here still blocks the click.
        if (this.recharged && !sleeping)
        {
            this.SendFood();
            this.animator.AnimCooking();
            this.emitter.emit = false;
            MakeNonClickable();
        }
    }

    /// <summary>
    /// Sleeps this chef animation.
    /// </summary>
    public void Sleep()
    {
        // Disabling pauses the countdown where it is; WakeUp resumes it from the remaining time.
        this.enabled = false;
        this.sleeping = true;
        this.MakeClickable();

        if (!this.recharged)
        {
            this.animator.AnimSleeping();
        }
    }

    /// <summary>
    /// Wakes up this chef (for optimization purpose chef is sleeping when he is not on the screen).
    /// </summary>
    public void WakeUp()
    {
        this.enabled = true;
        this.sleeping = false;

        // A chef whose food is ready keeps the large collider Sleep gave it, so it can be clicked
        // at once.
        if (!this.recharged)
        {
            this.animator.AnimWakeUpAndCooking();
            this.MakeNonClickable();
        }
    }



    /// <summary>
    /// Marks the button allowing to buy a chef as sold out.
    /// </summary>
    private void ItemBought()
    {
        // Reached through BuyableItem's ItemBought message sent on the same object.
        BuyChefButton button = (BuyChefButton)UnityEngine.Object.FindObjectOfType(typeof(BuyChefButton));
        button.gameObject.GetComponent<TabButton>().SoldOut = true;
    }

    /// <summary>
    /// Stops listening to the chef upgrade events.
    /// </summary>
    private void ItemBuyingCancelled()
    {
        Managers.Player.Chef2Upgraded -= RefreshLevel;
        Managers.Player.Chef3Upgraded -= RefreshLevel;
    }

    /// <summary>
    /// Enables the button allowing to buy a chef again.
    /// </summary>
    private void ItemSold()
    {
        Managers.Player.Chef2Upgraded -= RefreshLevel;
        Managers.Player.Chef3Upgraded -= RefreshLevel;
        // Clears the global chef reference and, if a buy button exists, lets a chef be bought
        // again.
        Managers.Objects.Chef = null;
        BuyChefButton button = (BuyChefButton)UnityEngine.Object.FindObjectOfType(typeof(BuyChefButton));
        if (button != null)
        {
            TabButton tabButton = button.gameObject.GetComponent<TabButton>();
            tabButton.SoldOut = false;
        }
    }

    /// <summary>
    /// Makes the chef clickable.
    /// </summary>
    private void MakeClickable()
    {
        // Sizes are in the collider's local units; the 0.01 cube used when non-clickable leaves
        // almost nothing to hit.
        this.bCollider.size = new UnityEngine.Vector3(3.8f, 2.34f, 3.5f);
    }

    /// <summary>
    /// Makes the chef non-clickable.
    /// </summary>
    private void MakeNonClickable()
    {
        this.bCollider.size = new UnityEngine.Vector3(0.01f, 0.01f, 0.01f);
    }
}
