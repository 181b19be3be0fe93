/*
 * Drives matching animations on the left and right models of DoubleModelController, plus this
 * object's own Animation for the damage clip. Start sets wrap modes and layers once, and every
 * public Anim method then plays the same clip on both models. FreezeAnimation sets all clip speeds
 * to zero, and UnfreezeAnimation restores them.
 */
using UnityEngine;

// Animowanie hellcattle smoka
// - oba head+body maja animacje
[RequireComponent (typeof (DoubleModelController))]
public class DragonAnimator : MonoBehaviour {
	
	DoubleModelController modelController;
	Animation leftAnimation;
	Animation rightAnimation;
	Animation dragonAnimation;
	
	readonly string ANIM_WALK = "walk";
	readonly string ANIM_IDLE_2 = "idle2";
	readonly string ANIM_EAT = "eat";
	readonly string ANIM_FALL_ASLEEP = "fallAsleep";
	readonly string ANIM_WAKE_UP = "wakeUp";
	readonly string ANIM_SLEEPING = "sleeping";
	readonly string ANIM_ATTACK = "attack";
	readonly string ANIM_MAKE_GEM = "makeGem";
	readonly string ANIM_DEAD = "dead";
	
	public float walkAnimSpeed = 1;
	public float runAnimSpeed = 2;
	public float superRunAnimSpeed = 4;
	
	// Use this for initialization
	void Start () {
		modelController = gameObject.GetComponent<DoubleModelController>();
		leftAnimation = modelController.leftModel.animation;
		rightAnimation = modelController.rightModel.animation;
		dragonAnimation = animation;
		
		//place animations on different layers, so they won't overlap
		leftAnimation[ANIM_FALL_ASLEEP].wrapMode = WrapMode.Once;
		rightAnimation[ANIM_FALL_ASLEEP].wrapMode = WrapMode.Once;
		leftAnimation[ANIM_DEAD].wrapMode = WrapMode.ClampForever;
		rightAnimation[ANIM_DEAD].wrapMode = WrapMode.ClampForever;
		
		// Walk and idle sit on layer -1 and every action on layer 1. The higher layer overrides
		// the lower while an action plays, and the lower one shows again when the action ends.
		leftAnimation[ANIM_WALK].layer = -1; //tez musi byc, bo inaczej layery maja priorytet
		rightAnimation[ANIM_WALK].layer = -1;
		leftAnimation[ANIM_IDLE_2].layer = -1;
		rightAnimation[ANIM_IDLE_2].layer = -1;
		leftAnimation[ANIM_FALL_ASLEEP].layer = 1;
		rightAnimation[ANIM_FALL_ASLEEP].layer = 1;
		leftAnimation[ANIM_SLEEPING].layer = 1;
		rightAnimation[ANIM_SLEEPING].layer = 1;
		leftAnimation[ANIM_WAKE_UP].layer = 1;
		rightAnimation[ANIM_WAKE_UP].layer = 1;
		leftAnimation[ANIM_EAT].layer = 1;
		rightAnimation[ANIM_EAT].layer = 1;
		leftAnimation[ANIM_MAKE_GEM].layer = 1;
		rightAnimation[ANIM_MAKE_GEM].layer = 1;
		leftAnimation[ANIM_DEAD].layer = 1;
		rightAnimation[ANIM_DEAD].layer = 1;
	}
	
	void PlayWalkWithSpeed(float speed){
		leftAnimation.CrossFade(ANIM_WALK);
		rightAnimation.CrossFade(ANIM_WALK);
		// The speed is a multiplier, so runAnimSpeed 2 plays the walk cycle twice as fast.
		leftAnimation[ANIM_WALK].speed = speed;
		rightAnimation[ANIM_WALK].speed = speed;
	}
	
	//wybudzanie sie
	public void AnimWakeUp(){
		// Idle fades in on its own layer under the wake-up clip, so idle remains once wake-up
		// finishes.
		leftAnimation.CrossFade(ANIM_IDLE_2);
		rightAnimation.CrossFade(ANIM_IDLE_2);
		leftAnimation.CrossFade(ANIM_WAKE_UP);
		rightAnimation.CrossFade(ANIM_WAKE_UP);
	}
	
	//pojscie spac
	public void AnimSleep(){
		// Stopping every clip first makes fall-asleep fade in alone, and CrossFadeQueued starts
		// sleeping only after it ends.
		leftAnimation.Stop();
		rightAnimation.Stop();
		leftAnimation.CrossFade(ANIM_FALL_ASLEEP);
		rightAnimation.CrossFade(ANIM_FALL_ASLEEP);
		leftAnimation.CrossFadeQueued(ANIM_SLEEPING);
		rightAnimation.CrossFadeQueued(ANIM_SLEEPING);
	}
	
	//jedzenie
	public void AnimEat(){
		leftAnimation.CrossFade(ANIM_IDLE_2);
		rightAnimation.CrossFade(ANIM_IDLE_2);
		leftAnimation.CrossFade(ANIM_EAT);
		rightAnimation.CrossFade(ANIM_EAT);
	}
	
	//stanie i bezczynnosc
	public void AnimIdle(float time){
		{
			// The time argument is not used, and idle simply fades in.
			leftAnimation.CrossFade(ANIM_IDLE_2);
			rightAnimation.CrossFade(ANIM_IDLE_2);
		}
	}
	
	//chodzenie
	public void AnimWalk(){
		// Clears any layer-1 action, which would otherwise override the walk on layer -1.
		Stop();
		PlayWalkWithSpeed(walkAnimSpeed);
	}
	
	//biegniecie
	public void AnimRun(){
		Stop();
		PlayWalkWithSpeed(runAnimSpeed);
	}
	
	//bieg
	public void AnimSuperRun(){
		Stop();
		PlayWalkWithSpeed(superRunAnimSpeed);
	}
	
	//stoji w miejscu bez niczego
	public void Stop(){
		leftAnimation.Stop();
		rightAnimation.Stop();
	
	}
	
	
	public void StopSick(){
		// StopAll fades out clips on every layer, including a held dead pose, over 0.5 s into
		// idle.
		leftAnimation.CrossFade(ANIM_IDLE_2, 0.5f, PlayMode.StopAll); ;
		rightAnimation.CrossFade(ANIM_IDLE_2, 0.5f, PlayMode.StopAll); ;
	}
	
	//wytwarzanie gemow
	public void AnimMakeGem(){
		leftAnimation.CrossFade(ANIM_IDLE_2);
		rightAnimation.CrossFade(ANIM_IDLE_2);
		leftAnimation.CrossFade(ANIM_MAKE_GEM);
		rightAnimation.CrossFade(ANIM_MAKE_GEM);
	}
	
	public void AnimDead(){
		leftAnimation.CrossFade(ANIM_IDLE_2);
		rightAnimation.CrossFade(ANIM_IDLE_2);
		leftAnimation.CrossFade(ANIM_DEAD);
		rightAnimation.CrossFade(ANIM_DEAD);
	}
	
	public void AnimAttack(float speed){
		leftAnimation.CrossFade(ANIM_IDLE_2);
		rightAnimation.CrossFade(ANIM_IDLE_2);
		// The models and the dragon's own damage clip get the same speed so they stay in step.
		// Play with no name starts the default clip of that Animation.
		leftAnimation[ANIM_ATTACK].speed = speed; 
		rightAnimation[ANIM_ATTACK].speed = speed;
		dragonAnimation["dragonDamageDeal"].speed = speed;
		leftAnimation.CrossFade(ANIM_ATTACK);
		rightAnimation.CrossFade(ANIM_ATTACK);
		dragonAnimation.Play();
	}
	
	public void StopAttack(){
		//stop dragon's for weapon use
		if(dragonAnimation != null){
			dragonAnimation.Stop();
		}
	}
	
	/// <summary>
	/// Every length below is read from the left model's clips.
	/// </summary>
	public float GetLenghtOfEatAnim(){
		return leftAnimation[ANIM_EAT].length;
	}
	
	public float GetLenghtOfWakingUpAnim(){
		return leftAnimation[ANIM_WAKE_UP].length;
	}
	
	public float GetLenghtOfMakeGemAnim(){
		return leftAnimation[ANIM_MAKE_GEM].length;
	}
	
	public float GetLenghtOfSickAnim(){
		return leftAnimation[ANIM_DEAD].length;
	}
	
	public void FreezeAnimation()
	{
		leftAnimation[ANIM_WALK].speed = 0;
		rightAnimation[ANIM_WALK].speed = 0;
		leftAnimation[ANIM_IDLE_2].speed = 0;
		rightAnimation[ANIM_IDLE_2].speed = 0;
		leftAnimation[ANIM_EAT].speed = 0;
		rightAnimation[ANIM_EAT].speed = 0;
		leftAnimation[ANIM_FALL_ASLEEP].speed = 0;
		rightAnimation[ANIM_FALL_ASLEEP].speed = 0;
		leftAnimation[ANIM_WAKE_UP].speed = 0;
		rightAnimation[ANIM_WAKE_UP].speed = 0;
		leftAnimation[ANIM_SLEEPING].speed = 0;
		rightAnimation[ANIM_SLEEPING].speed = 0;
		leftAnimation[ANIM_ATTACK].speed = 0;
		rightAnimation[ANIM_ATTACK].speed = 0;
		leftAnimation[ANIM_MAKE_GEM].speed = 0;
		rightAnimation[ANIM_MAKE_GEM].speed = 0;
		leftAnimation[ANIM_DEAD].speed = 0;
		rightAnimation[ANIM_DEAD].speed = 0;
		
		// The damage clip's speed is saved so unfreezing restores the last attack speed. Every
		// other clip returns to speed 1 whatever it was before, so a walk running at 2 resumes at
		// 1.
		attackSpeedBeforeFreeze = dragonAnimation["dragonDamageDeal"].speed;
		dragonAnimation["dragonDamageDeal"].speed = 0;
	}
	
	/// <summary>
	/// Stays 1 if UnfreezeAnimation runs before any freeze.
	/// </summary>
	float attackSpeedBeforeFreeze = 1;
	public void UnfreezeAnimation()
	{
		leftAnimation[ANIM_WALK].speed = 1;
		rightAnimation[ANIM_WALK].speed = 1;
		leftAnimation[ANIM_IDLE_2].speed = 1;
		rightAnimation[ANIM_IDLE_2].speed = 1;
		leftAnimation[ANIM_EAT].speed = 1;
		rightAnimation[ANIM_EAT].speed = 1;
		leftAnimation[ANIM_FALL_ASLEEP].speed = 1;
		rightAnimation[ANIM_FALL_ASLEEP].speed = 1;
		leftAnimation[ANIM_WAKE_UP].speed = 1;
		rightAnimation[ANIM_WAKE_UP].speed = 1;
		leftAnimation[ANIM_SLEEPING].speed = 1;
		rightAnimation[ANIM_SLEEPING].speed = 1;
		leftAnimation[ANIM_ATTACK].speed = attackSpeedBeforeFreeze;
		rightAnimation[ANIM_ATTACK].speed = attackSpeedBeforeFreeze;
		leftAnimation[ANIM_MAKE_GEM].speed = 1;
		rightAnimation[ANIM_MAKE_GEM].speed = 1;
		leftAnimation[ANIM_DEAD].speed = 1;
		rightAnimation[ANIM_DEAD].speed = 1;
		
		
		dragonAnimation["dragonDamageDeal"].speed = attackSpeedBeforeFreeze;
	}
}
