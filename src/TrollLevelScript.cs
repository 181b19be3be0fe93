/*
 * Applies the troll's upgrade tier, picked from the player's Troll3Upgrade and Troll2Upgrade
 * flags, with tier 3 taking precedence and tier 1 as the default. A full refresh sets the material
 * on every child SkinnedMeshRenderer, the walk and run speeds on CreatureWalkingScript, the
 * matching animation speeds on TrollAnimator and the coordinator's drop gather radius. Speeds pass
 * through the difficulty manager, so when difficulty is set only the speeds are recomputed for the
 * current tier.
 */
using UnityEngine;

public class TrollLevelScript : MonoBehaviour
{
    public float walkSpeedLvl1 = 0.6f;
    public float walkAnimSpeedLvl1 = 0.7f;
    public float runSpeedLvl1 = 1.3f;
    public float runAnimSpeedLvl1 = 1.5f;

    public float walkSpeedLvl2 = 0.8f;
    public float walkAnimSpeedLvl2 = 0.9f;
    public float runSpeedLvl2 = 1.5f;
    public float runAnimSpeedLvl2 = 1.7f;

    public float walkSpeedLvl3 = 1.0f;
    public float walkAnimSpeedLvl3 = 1.1f;
    public float runSpeedLvl3 = 1.7f;
    public float runAnimSpeedLvl3 = 1.9f;


	public float dropGatherRadiusLvl1 = 2;
	public float dropGatherRadiusLvl2 = 3;
	public float dropGatherRadiusLvl3 = 4;


    public Material level1Material;
    public Material level2Material;
    public Material level3Material;

    private CreatureWalkingScript walk;
    private TrollAnimator animator;
    private TrollCoordinator coordinator;

    /// <summary>
    /// Sibling components are cached here and used by SetLevel and SetWalkingSpeed; each must sit
    /// on this GameObject, or those calls throw.
    /// </summary>
    void Awake()
    {
        coordinator = GetComponent<TrollCoordinator>();
        walk = GetComponent<CreatureWalkingScript>();
        animator = GetComponent<TrollAnimator>();
    }

    void Start()
    {
        // A difficulty change reapplies only the speeds; see DifficultySet.
        Managers.Objects.Difficulty.DifficultySetEvent += DifficultySet;
    }

    // #############################################
    // Level Managment Functions
    // #############################################
    public void RefreshLevel()
    {
        // Check the level, depending on the level, then turn the nessecary model parts on/off, as well as setting the
        // correct speeds. Once this is set, it's easier than getting and setting it all through script.
        if (Managers.Player.Troll3Upgrade == true)
        {
            SetLevel3();
        }
        else if (Managers.Player.Troll2Upgrade == true)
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
		SetLevel(level1Material, walkSpeedLvl1, walkAnimSpeedLvl1, runSpeedLvl1, runAnimSpeedLvl1, dropGatherRadiusLvl1);
    }

    private void SetLevel2()
    {
		SetLevel(level2Material, walkSpeedLvl2, walkAnimSpeedLvl2, runSpeedLvl2, runAnimSpeedLvl2, dropGatherRadiusLvl2);
    }

    private void SetLevel3()
    {
		SetLevel(level3Material, walkSpeedLvl3, walkAnimSpeedLvl3, runSpeedLvl3, runAnimSpeedLvl3, dropGatherRadiusLvl3);
    }

	private void SetLevel(Material material, float walkSpeed, float walkAnimSpeed, 
							float runSpeed, float runAnimSpeed, float dropGatherRadius)
	{
		// Without includeInactive, GetComponentsInChildren returns renderers on this object and
		// its active children only, so inactive parts keep their old material.
		foreach (SkinnedMeshRenderer ren in GetComponentsInChildren<SkinnedMeshRenderer>())
        {
            ren.material = material;
        }

        SetWalkingSpeed(walkSpeed, walkAnimSpeed, runSpeed, runAnimSpeed);
        coordinator.DropGatherRadius = dropGatherRadius;
	}

    private void SetWalkingSpeed(float walkSpeed, float walkAnimSpeed, float runSpeed, float runAnimSpeed)
    {
        // Raw tier values are never applied directly; each of the four goes through GetTrollSpeed
        // first.
        walk.WalkSpeed = Managers.Objects.Difficulty.GetTrollSpeed(walkSpeed);
        walk.RunSpeed = Managers.Objects.Difficulty.GetTrollSpeed(runSpeed);
        animator.WalkAnimSpeed = Managers.Objects.Difficulty.GetTrollSpeed(walkAnimSpeed);
        animator.RunAnimSpeed = Managers.Objects.Difficulty.GetTrollSpeed(runAnimSpeed);
    }

    /// <summary>
    /// Repeats the tier choice from RefreshLevel but leaves the material and DropGatherRadius
    /// alone, so a change to one tier chain should be made in both.
    /// </summary>
    private void DifficultySet()
    {
        if (Managers.Player.Troll3Upgrade == true)
        {
            SetWalkingSpeed(walkSpeedLvl3, walkAnimSpeedLvl3, runSpeedLvl3, runAnimSpeedLvl3);
        }
        else if (Managers.Player.Troll2Upgrade == true)
        {
            SetWalkingSpeed(walkSpeedLvl2, walkAnimSpeedLvl2, runSpeedLvl2, runAnimSpeedLvl2);
        }
        else
        {
            SetWalkingSpeed(walkSpeedLvl1, walkAnimSpeedLvl1, runSpeedLvl1, runAnimSpeedLvl1);
        }
    }
}
