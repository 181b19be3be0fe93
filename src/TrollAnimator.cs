/*
 * Drives the troll's two model copies from the DoubleModelController in step, cross-fading both
 * Animation components to the same clip. Start caches them, makes fallAsleep play once, slows
 * sleeping to half speed and starts both sleeping. Walk, run and super-run all play the "walk"
 * clip at different speeds. The FaceAttack methods turn the model controller and then start the
 * attack clip on the one model facing that way, so an attack already under way is not restarted.
 */
using UnityEngine;

[RequireComponent( typeof(DoubleModelController) )]
public class TrollAnimator : MonoBehaviour 
{
	private DoubleModelController modelController;
	
	#region animations
	
	/// <summary>
	/// Set only in Start, which must run before any other method here.
	/// </summary>
	private Animation leftAnimation;
	private Animation rightAnimation;
	
	/// <summary>
	/// The level script may replace these through the two properties.
	/// </summary>
	private float walkAnimSpeed = 0.7f;
	private float runAnimSpeed = 1.5f;
	
	public float superRunAnimSpeed = 4.0f;
	
	public float WalkAnimSpeed
	{
		get { return walkAnimSpeed; }
		set { walkAnimSpeed = value; }
	}
	
	public float RunAnimSpeed
	{
		get { return runAnimSpeed; }
		set { runAnimSpeed = value; }
	}

	private readonly string ANIM_WALK = "walk";
	private readonly string ANIM_ATTACK = "attack";
	private readonly string ANIM_IDLE = "idle";
	
	private readonly string ANIM_FALL_ASLEEP = "fallAsleep";
	private readonly string ANIM_SLEEPING = "sleeping";
	private readonly string ANIM_WAKE_UP = "wakeUp";
	
	#endregion
	
	
	
	// Use this for initialization
	void Start() 
	{
		modelController = gameObject.GetComponent<DoubleModelController>();
		leftAnimation = modelController.leftModel.animation;
		rightAnimation = modelController.rightModel.animation;
		
		// Once lets the queued sleeping clip follow.
		leftAnimation[ANIM_FALL_ASLEEP].wrapMode = WrapMode.Once;
		rightAnimation[ANIM_FALL_ASLEEP].wrapMode = WrapMode.Once;
		
		leftAnimation[ANIM_SLEEPING].speed = 0.5f;
		rightAnimation[ANIM_SLEEPING].speed = 0.5f;
		
		leftAnimation.CrossFade(ANIM_SLEEPING);
		rightAnimation.CrossFade(ANIM_SLEEPING);
	}
	
	#region walking / running
	
	public void AnimWalk()
	{
		AnimWalk(walkAnimSpeed);
	}
	
	public void AnimRun()
	{
		AnimWalk(runAnimSpeed);
	}
	
	public void AnimSuperRun()
	{
		AnimWalk(superRunAnimSpeed);
	}
	
	/// <summary>
	/// Speed written after the cross-fade persists, so each call overwrites it: 0.7 for walking,
	/// 4.0 for super-running by default.
	/// </summary>
	private void AnimWalk(float speed)
	{
		leftAnimation.CrossFade(ANIM_WALK);
		rightAnimation.CrossFade(ANIM_WALK);
		leftAnimation[ANIM_WALK].speed = speed;
		rightAnimation[ANIM_WALK].speed = speed;
	}
	
	#endregion
	
	#region idle
	
	public void AnimIdle()
	{
		leftAnimation.CrossFade(ANIM_IDLE);
		rightAnimation.CrossFade(ANIM_IDLE);
	}
	
	#endregion
	
	#region attack
	
	public void AnimAttack()
	{
		leftAnimation.CrossFade(ANIM_ATTACK);
		rightAnimation.CrossFade(ANIM_ATTACK);
	}
	
	#endregion
	
	#region sleeping
	
	public void AnimSleep()
	{
		leftAnimation.CrossFade(ANIM_FALL_ASLEEP);
		rightAnimation.CrossFade(ANIM_FALL_ASLEEP);
		// Starts only once fallAsleep has finished.
		leftAnimation.CrossFadeQueued(ANIM_SLEEPING);
		rightAnimation.CrossFadeQueued(ANIM_SLEEPING);
	}
	
	#endregion
	
	public void AnimWakeUp()
	{
		leftAnimation.CrossFade(ANIM_WAKE_UP);
		rightAnimation.CrossFade(ANIM_WAKE_UP);
	}
	
	public float GetLengthOfWakingUpAnim()
	{
		return leftAnimation[ANIM_WAKE_UP].length;
	}
	
	public float GetLengthOfAttackAnim()
	{
		// Unscaled clip length, used by the coordinator to time the hit and the facing checks.
		return leftAnimation[ANIM_ATTACK].length;
	}
	
	public void FaceAttackLeft()
	{
		modelController.FaceToLeft();
		// Skipping the cross-fade while attack plays keeps repeated facing calls from restarting
		// the swing.
		if (!leftAnimation.IsPlaying(ANIM_ATTACK))
		{
			leftAnimation.CrossFade(ANIM_ATTACK);
		}		
	}
	
	public void FaceAttackRight()
	{
		modelController.FaceToRight();
		if (!rightAnimation.IsPlaying(ANIM_ATTACK))
		{
			rightAnimation.CrossFade(ANIM_ATTACK);
		}
	}
}
