using System;

#pragma warning disable 1591

/// <summary>
/// Controls time line for animating chef
/// </summary>
public class ChefAnimator : UnityEngine.MonoBehaviour 
{
    //---------------------------------------------------------------------
    //PRIVATE
    //---------------------------------------------------------------------
    private UnityEngine.Animation anim;

    //--------------------------------------------------------------
    // ANIMATION NAMES
    //--------------------------------------------------------------
    private readonly String ANIM_COOKING = "cooking";
    private readonly String ANIM_FINISHED_COOKING = "finishedCooking";
    private readonly String ANIM_SLEEPING = "sleeping";
    private readonly String ANIM_WAKE_UP = "wakeUp";

    /// <summary>
    /// Start method gets components and initialize variables
    /// </summary>
    private void Start()
    {
        // The Animation is on a child. Start must have run before any Anim method is called, or
        // anim is null.
        anim = GetComponentInChildren<UnityEngine.Animation>();

        // Sleeping plays at half speed and cooking three times faster.
        anim[ANIM_SLEEPING].speed = 0.5f;
        anim[ANIM_COOKING].speed = 3.0f;
        // Once lets finishedCooking end, which the queued sleeping clip waits for. A looping clip
        // would never hand over.
        anim[ANIM_FINISHED_COOKING].wrapMode = UnityEngine.WrapMode.Once; 
        anim[ANIM_FINISHED_COOKING].speed = 1.2f;
    }

    /// <summary>
    /// Animation method waking up and chefing
    /// </summary>
    public void AnimWakeUpAndCooking()
    {
        anim.CrossFade(ANIM_WAKE_UP);
        anim.CrossFade(ANIM_COOKING);
    }

    /// <summary>
    /// Animation method for finishing chefing
    /// </summary>
    public void AnimFinishCooking()
    {
        anim.CrossFade(ANIM_FINISHED_COOKING);
        anim.CrossFadeQueued(ANIM_SLEEPING);
    }


    /// <summary>
    /// Animation method for sleeping animation
    /// </summary>
    public void AnimSleeping()
    {
        // Same sequence as AnimFinishCooking: the finishing clip, then sleeping once it ends.
        anim.CrossFade(ANIM_FINISHED_COOKING);
        anim.CrossFadeQueued(ANIM_SLEEPING);
    }


    /// <summary>
    /// Animation method for cooking animation
    /// </summary>
    public void AnimCooking()
    {
        anim.CrossFade(ANIM_WAKE_UP);
        anim.CrossFade(ANIM_COOKING);
    }
}
