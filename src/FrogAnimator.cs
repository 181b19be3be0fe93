using UnityEngine;

/// <summary>
/// Class controling playing of visual animations of frog model.
/// </summary>
public class FrogAnimator
{

    private Animation leftAnimation;
    private Animation rightAnimation;
    private FrogCoordinator frog;

    private readonly string ANIM_WALK = "walk";
    private readonly string ANIM_EAT = "eat";
    private readonly string ANIM_IDLE = "idle";
    private readonly string ANIM_FALL_ASLEEP = "fallAsleep";
    private readonly string ANIM_SLEEPING = "sleeping";
    private readonly string ANIM_WAKE_UP = "wakeUp";

    public FrogAnimator( FrogCoordinator frog, PlayMakerFSM fsm )
    {
        this.frog = frog;
        leftAnimation = frog.modelController.leftModel.animation;
        rightAnimation = frog.modelController.rightModel.animation;

        // fallAsleep plays once and stops on its last frame instead of looping.
        leftAnimation[ANIM_FALL_ASLEEP].wrapMode = WrapMode.Once;
        rightAnimation[ANIM_FALL_ASLEEP].wrapMode = WrapMode.Once;

        // The frog starts in the sleeping pose on both models.
        leftAnimation.CrossFade(ANIM_SLEEPING);
        rightAnimation.CrossFade(ANIM_SLEEPING);
    }

    /// <summary>
    /// Plays idle animation.
    /// </summary>
    public void AnimIdle()
    {
        leftAnimation.CrossFade( ANIM_IDLE );
        rightAnimation.CrossFade( ANIM_IDLE );
    }

    /// <summary>
    /// Plays jump animaition with idle speed.
    /// </summary>
    public void AnimJumpIdle()
    {
        this.AnimJump( frog.jumpIdleAnimSpeed );
    }

    /// <summary>
    /// Plays jump animaition with fast speed.
    /// </summary>
    public void AnimJumpHunt()
    {
        this.AnimJump( frog.jumpHuntAnimSpeed );
    }

    /// <summary>
    /// Plays jump animation.
    /// </summary>
    /// <param name="speed"> Animation speed. </param>
    private void AnimJump(float speed)
    {
        // Stopping first makes CrossFade restart the walk clip from the beginning on every jump.
        leftAnimation.Stop( ANIM_WALK );
        rightAnimation.Stop( ANIM_WALK );

        leftAnimation.CrossFade(ANIM_WALK);
        rightAnimation.CrossFade(ANIM_WALK);

        // Speed is set after the crossfade, so it applies to the clip that is now playing.
        leftAnimation[ANIM_WALK].speed = speed;
        rightAnimation[ANIM_WALK].speed = speed;
    }

    /// <summary>
    /// Plays eat animation.
    /// </summary>
    public void AnimEat()
    {
        leftAnimation.CrossFade(ANIM_EAT);
        rightAnimation.CrossFade(ANIM_EAT);
    }

    /// <summary>
    /// Plays animation of falling asleep.
    /// </summary>
    public void AnimFallAsleep()
    {
        leftAnimation.CrossFade(ANIM_FALL_ASLEEP);
        rightAnimation.CrossFade(ANIM_FALL_ASLEEP);
    }

    /// <summary>
    /// Plays sleeping animation.
    /// </summary>
    public void AnimSleeping()
    {
        leftAnimation.CrossFade(ANIM_SLEEPING);
        rightAnimation.CrossFade(ANIM_SLEEPING);
    }

    /// <summary>
    /// Plays animation of waking up.
    /// </summary>
    public void AnimWakeUp()
    {
        leftAnimation.CrossFade(ANIM_WAKE_UP);
        rightAnimation.CrossFade(ANIM_WAKE_UP);
    }
}
