/*
 * Plays the knight's walk, run, hit and attack clips on both inherited Animation components at
 * once, and also plays the legacy Animation on this GameObject for the attack. Walk and run use
 * the same clip at different playback speeds.
 */
using UnityEngine;

public class KnightAnimator : AbstractHeroAnimator {
	private Animation knightAnimation;
	
	private readonly string ANIM_ATTACK = "attack";
	private readonly string ANIM_WALK = "walk";
	private readonly string ANIM_HIT = "hit";
	
	public float walkSpeedAnim = 1f;
	public float runSpeedAnim = 3f;
	
	protected override void OnStart () {
		walkSpeedAnim = Managers.Objects.Difficulty.GetBanditSpeed(walkSpeedAnim);
		knightAnimation = animation;
		
		leftAnimation[ANIM_ATTACK].wrapMode = WrapMode.Loop;
		rightAnimation[ANIM_ATTACK].wrapMode = WrapMode.Loop;
		leftAnimation[ANIM_HIT].speed = 2f;
		rightAnimation[ANIM_HIT].speed = 2f;
		// Layer 2 lets the hit blend over walk or attack on the lower layers instead of
		// cross-fading them out.
		leftAnimation[ANIM_HIT].layer = 2;
		rightAnimation[ANIM_HIT].layer = 2;
	}
	
	private void AnimWalk (float speed) {
		leftAnimation[ANIM_WALK].speed = speed;
		rightAnimation[ANIM_WALK].speed = speed;
		leftAnimation.CrossFade(ANIM_WALK);
		rightAnimation.CrossFade(ANIM_WALK);
	}
	
	public void AnimWalk () {
		AnimWalk(walkSpeedAnim);
	}
	
	public void AnimRun () {
		AnimWalk(runSpeedAnim);
	}
	
	public void AnimHit () {
		// Stopping first rewinds the hit clip, so a hit that arrives mid-animation restarts it.
		leftAnimation.Stop(ANIM_HIT);
		rightAnimation.Stop(ANIM_HIT);
		
		leftAnimation.CrossFade(ANIM_HIT);
		rightAnimation.CrossFade(ANIM_HIT);
	}
	
	public void AnimAttack () {
		leftAnimation.Play(ANIM_ATTACK);
		rightAnimation.Play(ANIM_ATTACK);
		knightAnimation.Play();
	}
	
	public void StopAttack () {
		if (knightAnimation != null) {
			knightAnimation.Stop();
		}
	}
}
