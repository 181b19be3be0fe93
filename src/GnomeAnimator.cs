/*
 * Plays gnome animations on both the left and the right model of the DoubleModelController at
 * once, so whichever model is showing plays the same clip. Walk, run and super-run all use the
 * walk clip at different speeds. GnomeLevelScript changes the walk and run speeds for each level,
 * while the super-run speed stays as set. Start makes fall-asleep play once, halves the sleeping
 * speed and starts the gnome in the sleeping clip.
 */
using UnityEngine;

[RequireComponent(typeof(DoubleModelController))]
public class GnomeAnimator : MonoBehaviour {
	
	private DoubleModelController modelController;
	private Animation leftAnimation;
	private Animation rightAnimation;
   

	/// <summary>
	/// Each of these clip names must exist in the Animation component of both models.
	/// </summary>
	private readonly string ANIM_WORK								= "work";
	private readonly string ANIM_WALK 								= "walk";
	private readonly string ANIM_IDLE 								= "idle";
	private readonly string ANIM_FALL_ASLEEP 						= "fallAsleep";
	private readonly string ANIM_SLEEPING 							= "sleeping";
	private readonly string ANIM_WAKE_UP 							= "wakeUp";
	
	/// <summary>
	/// Default values that GnomeLevelScript.SetLevel overwrites through the properties.
	/// </summary>
	private float walkAnimSpeed = 0.7f;
	public float WalkAnimSpeed
	{
		get { return walkAnimSpeed; }
		set { walkAnimSpeed = value; }
	}
	
	private float runAnimSpeed = 1.5f;
	public float RunAnimSpeed
	{
		get { return runAnimSpeed; }
		set { runAnimSpeed = value; }
	}
	
	public float superRunAnimSpeed = 4f;
	
	// Use this for initialization
	void Start()
	{
		modelController = gameObject.GetComponent<DoubleModelController>();
		
		leftAnimation = modelController.leftModel.animation;
		rightAnimation = modelController.rightModel.animation;

		leftAnimation[ANIM_FALL_ASLEEP].wrapMode = WrapMode.Once;
		rightAnimation[ANIM_FALL_ASLEEP].wrapMode = WrapMode.Once;
		
		leftAnimation[ANIM_SLEEPING].speed = 0.5f;
		rightAnimation[ANIM_SLEEPING].speed = 0.5f;
		
		leftAnimation.CrossFade( ANIM_SLEEPING );
		rightAnimation.CrossFade( ANIM_SLEEPING );		
	}
	
	/* methods for starting an animation */
	public void AnimWalk()
	{
		AnimWalk( walkAnimSpeed );
	}

	public void AnimRun()
	{
		AnimWalk( runAnimSpeed );
	}
	
	public void AnimSuperRun()
	{
		AnimWalk( superRunAnimSpeed );
	}
	
	private void AnimWalk( float speed )
	{
		leftAnimation.CrossFade( ANIM_WALK );
		rightAnimation.CrossFade( ANIM_WALK );
		
		// The speed is set on the clip state right after the crossfade starts, so it also applies
		// while the clip fades in.
		leftAnimation[ANIM_WALK].speed = speed;
		rightAnimation[ANIM_WALK].speed = speed;		
	}
	
	public void AnimIdle()
	{
		leftAnimation.CrossFade( ANIM_IDLE );
		rightAnimation.CrossFade( ANIM_IDLE );		
	}
	
	public void AnimWork()
	{
		leftAnimation.CrossFade( ANIM_WORK );
		rightAnimation.CrossFade( ANIM_WORK );
	}

		
	public void AnimSleep()
	{
		leftAnimation.CrossFade( ANIM_FALL_ASLEEP );
		rightAnimation.CrossFade( ANIM_FALL_ASLEEP );
		
		// The queued crossfade starts sleeping only once fall-asleep ends. That works because
		// Start set fall-asleep to WrapMode.Once.
		leftAnimation.CrossFadeQueued( ANIM_SLEEPING );
		rightAnimation.CrossFadeQueued( ANIM_SLEEPING );
	}
	
	public void AnimWakeUp()
	{
		leftAnimation.CrossFade( ANIM_WAKE_UP );
		rightAnimation.CrossFade( ANIM_WAKE_UP );
	}
	
	public float GetLengthOfWakingUpAnim()
	{
		// The length is read from the left model only. GnomeCoordinator.WakeUp passes it to the
		// sleeping script.
		return ( leftAnimation[ANIM_WAKE_UP].length );
	}
}
