/*
 * Drives the thief's paired left and right animation components, always playing the same clip on
 * both. OnStart sets clip speeds, scales the sneak speed by difficulty and puts both hit clips on
 * layer 2. Each Anim method cross-fades both models to one state. The hit methods stop their clip
 * first, and AnimSteal queues the stealing clip after the steal clip.
 */
using UnityEngine;

public class ThiefAnimator : AbstractHeroAnimator
{
    private readonly string ANIM_SNEAK = "sneak";
    private readonly string ANIM_RUN = "run";
    private readonly string ANIM_HIT = "hit";
    private readonly string ANIM_STEAL = "steal";
    private readonly string ANIM_STEALING = "stealing";
    private readonly string ANIM_RUN_BAG = "runBag";
    private readonly string ANIM_HIT_BAG = "hitBag";

    public float sneakSpeedAnim = 1f;
    public float runSpeedAnim = 4f;

    protected override void OnStart()
    {
        // The difficulty-scaled value replaces the inspector field, so after OnStart the field
        // holds the scaled speed.
        sneakSpeedAnim = Managers.Objects.Difficulty.GetBanditSpeed(this.sneakSpeedAnim);
        leftAnimation[ANIM_RUN].speed = runSpeedAnim;
        rightAnimation[ANIM_RUN].speed = runSpeedAnim;

        leftAnimation[ANIM_RUN_BAG].speed = runSpeedAnim;
        rightAnimation[ANIM_RUN_BAG].speed = runSpeedAnim;

        leftAnimation[ANIM_SNEAK].speed = sneakSpeedAnim;
        rightAnimation[ANIM_SNEAK].speed = sneakSpeedAnim;

        leftAnimation[ANIM_HIT].speed = 2f;
        rightAnimation[ANIM_HIT].speed = 2f;

        // Layer 2 outranks the movement clips on the default layer, so a hit overrides them while
        // it plays.
        leftAnimation[ANIM_HIT].layer = 2;
        rightAnimation[ANIM_HIT].layer = 2;

        leftAnimation[ANIM_HIT_BAG].speed = 2f;
        rightAnimation[ANIM_HIT_BAG].speed = 2f;

        leftAnimation[ANIM_HIT_BAG].layer = 2;
        rightAnimation[ANIM_HIT_BAG].layer = 2;
    }

    public void AnimSneak()
    {
        leftAnimation.CrossFade(ANIM_SNEAK);
        rightAnimation.CrossFade(ANIM_SNEAK);
    }

    public void AnimHit()
    {
        // Stopping first rewinds the clip, so a hit during a hit restarts from the beginning.
        this.leftAnimation.Stop(ANIM_HIT);
        this.rightAnimation.Stop(ANIM_HIT);
        leftAnimation.CrossFade(ANIM_HIT);
        rightAnimation.CrossFade(ANIM_HIT);
    }

    public void AnimHitBag()
    {
        this.leftAnimation.Stop(ANIM_HIT_BAG);
        this.rightAnimation.Stop(ANIM_HIT_BAG);
        leftAnimation.CrossFade(ANIM_HIT_BAG);
        rightAnimation.CrossFade(ANIM_HIT_BAG);
    }

    public void AnimRun()
    {
        leftAnimation.CrossFade(ANIM_RUN);
        rightAnimation.CrossFade(ANIM_RUN);
    }

    public void AnimRunBag()
    {
        leftAnimation.CrossFade(ANIM_RUN_BAG);
        rightAnimation.CrossFade(ANIM_RUN_BAG);
    }

    public void AnimSteal()
    {
        leftAnimation.CrossFade(ANIM_STEAL);
        rightAnimation.CrossFade(ANIM_STEAL);
        // Queued so stealing follows once steal has finished.
        leftAnimation.CrossFadeQueued(ANIM_STEALING);
        rightAnimation.CrossFadeQueued(ANIM_STEALING);
    }
}
