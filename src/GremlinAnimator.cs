/*
 * Plays the same named clip on both models of the DoubleModelController so the left-facing and
 * right-facing copies stay in step; each public method cross-fades both Animation components
 * together. Start caches the two components, makes fallAsleep play once, runs sleeping at half
 * speed and dropGem at double speed, then starts both models sleeping. Walking, running and
 * super-running all reuse the single "running" clip and differ only in playback speed. The length
 * getters read the left model only, so both models are expected to carry the same clips.
 */
using UnityEngine;

[RequireComponent( typeof(DoubleModelController) )]
public class GremlinAnimator : MonoBehaviour 
{
	private DoubleModelController modelController;
	
	#region animations
	
	/// <summary>
	/// Assigned only in Start, so no public method may be called before Start has run.
	/// </summary>
	private Animation leftAnimation;
	private Animation rightAnimation;
	
	/// <summary>
	/// These defaults are replaced through WalkAnimSpeed and RunAnimSpeed by GremlinLevelScript; a
	/// new value takes effect on the next AnimWalk, AnimRun or AnimRunWithGem call.
	/// </summary>
	private float walkAnimSpeed = 0.7f;
	private float runAnimSpeed = 1.5f;
	
	/// <summary>
	/// Used when heading to the nest; the level script never changes it.
	/// </summary>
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

	private readonly string ANIM_PICK_UP = "pickUp";
	private readonly string ANIM_RUNNING_GEM = "runningGem";
	private readonly string ANIM_DROP_GEM = "dropGem";
	private readonly string ANIM_RUNNING = "running";
	
	private readonly string ANIM_FALL_ASLEEP = "fallAsleep";
	private readonly string ANIM_SLEEPING = "sleeping";
	private readonly string ANIM_WAKE_UP = "wakeUp";
	private readonly string ANIM_IDLE = "idle";
	
	#endregion
	
	
	
	// Use this for initialization
	void Start() 
	{
		modelController = gameObject.GetComponent<DoubleModelController>();
		leftAnimation = modelController.leftModel.animation;
		rightAnimation = modelController.rightModel.animation;
		
		// Once lets fallAsleep end instead of looping, which is what allows the clip queued in
		// AnimSleep to start.
		leftAnimation[ANIM_FALL_ASLEEP].wrapMode = WrapMode.Once;
		rightAnimation[ANIM_FALL_ASLEEP].wrapMode = WrapMode.Once;
		
		leftAnimation[ANIM_SLEEPING].speed = 0.5f;
		rightAnimation[ANIM_SLEEPING].speed = 0.5f;
		
		// Played at double speed; GetLengthOfDropGemAnim halves the clip length to match.
		leftAnimation[ANIM_DROP_GEM].speed = 2.0f;
		rightAnimation[ANIM_DROP_GEM].speed = 2.0f;
		
		leftAnimation.CrossFade(ANIM_SLEEPING);
		rightAnimation.CrossFade(ANIM_SLEEPING);
	}
	
	#region idle
	
	public void AnimIdle()
	{
		leftAnimation.CrossFade(ANIM_IDLE);
		rightAnimation.CrossFade(ANIM_IDLE);
	}
	
	#endregion
	
	#region walk / run / run with gem
	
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
	/// The speed is written after the cross-fade and stays on the state, so every call overwrites
	/// the last one: AnimRun plays "running" at 1.5 by default, AnimSuperRun at 4.0.
	/// </summary>
	private void AnimWalk(float speed)
	{
		leftAnimation.CrossFade(ANIM_RUNNING);
		rightAnimation.CrossFade(ANIM_RUNNING);
		leftAnimation[ANIM_RUNNING].speed = speed;
		rightAnimation[ANIM_RUNNING].speed = speed;
	}
	
	public void AnimRunWithGem()
	{
		leftAnimation.CrossFade(ANIM_RUNNING_GEM);
		rightAnimation.CrossFade(ANIM_RUNNING_GEM);
		// Follows the run speed, so carrying a gem runs at the level's run pace.
		leftAnimation[ANIM_RUNNING_GEM].speed = runAnimSpeed;
		rightAnimation[ANIM_RUNNING_GEM].speed = runAnimSpeed;
	}
	
	#endregion
	
	#region sleeping
	
	public void AnimSleep()
	{
		leftAnimation.CrossFade(ANIM_FALL_ASLEEP);
		rightAnimation.CrossFade(ANIM_FALL_ASLEEP);
		// Queued so sleeping fades in only after the once-only fallAsleep clip finishes.
		leftAnimation.CrossFadeQueued(ANIM_SLEEPING);
		rightAnimation.CrossFadeQueued(ANIM_SLEEPING);
	}
	
	#endregion
	
	public void AnimWakeUp()
	{
		leftAnimation.CrossFade(ANIM_WAKE_UP);
		rightAnimation.CrossFade(ANIM_WAKE_UP);
	}
	
	public void AnimPickUp()
	{
		leftAnimation.CrossFade(ANIM_PICK_UP);
		rightAnimation.CrossFade(ANIM_PICK_UP);
	}
	
	public void AnimDropGem()
	{
		leftAnimation.CrossFade(ANIM_DROP_GEM);
		rightAnimation.CrossFade(ANIM_DROP_GEM);
	}
	
	public float GetLengthOfWakingUpAnim()
	{
		// Returns the clip's length in seconds, which the state's speed does not scale.
		return leftAnimation[ANIM_WAKE_UP].length;
	}
	
	public float GetLengthOfPickUpAnim()
	{
		return leftAnimation[ANIM_PICK_UP].length;
	}
	
	public float GetLengthOfDropGemAnim()
	{
		// Dividing by the 2.0 speed set in Start gives the real playback time: a 1.2 s clip plays
		// in 0.6 s.
		return leftAnimation[ANIM_DROP_GEM].length / 2;
	}
}
