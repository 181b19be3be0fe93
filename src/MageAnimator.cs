/*
 * Plays the mage's walk, run, hit and cast clips on both inherited Animation components and adds a
 * two-step magic ball effect during a cast. AnimCast starts a coroutine that parents a first
 * particle object to the left or right parent for the current facing. After magicBallsSwapTime,
 * the coroutine replaces that object with a second one, unless StopCast cleared the casting flag
 * first.
 */
using UnityEngine;
using System.Collections;

public class MageAnimator : AbstractHeroAnimator {	
	private readonly string ANIM_CAST = "cast";
	private readonly string ANIM_WALK = "walk";
	private readonly string ANIM_HIT = "hit";
	
	public float walkSpeedAnim = 1f;
	public float runSpeedAnim = 3f;
	
	public GameObject magicBall1Particles;
	public GameObject magicBall2Particles;
	public Transform magicBallParentLeft;
	public Transform magicBallParentRight;
	public float magicBallsSwapTime = 3f;
	
	public Vector3 magicBallOffset = new Vector3(0f, 1f, 0f);
	
	private GameObject ball1;
	private bool casting;
	
	protected override void OnStart () {
		walkSpeedAnim = Managers.Objects.Difficulty.GetBanditSpeed(walkSpeedAnim);
		
		leftAnimation[ANIM_HIT].speed = 2f;
		rightAnimation[ANIM_HIT].speed = 2f;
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
		leftAnimation.Stop(ANIM_HIT);
		rightAnimation.Stop(ANIM_HIT);
		
		leftAnimation.CrossFade(ANIM_HIT);
		rightAnimation.CrossFade(ANIM_HIT);
	}
	
	public void AnimCast () {
		// Stop with no argument halts every clip, so the cast starts from its first frame with
		// nothing else playing.
		leftAnimation.Stop();
		rightAnimation.Stop();
		leftAnimation.Play(ANIM_CAST);
		rightAnimation.Play(ANIM_CAST);
		
		StartCoroutine(AnimCastParticlesCoroutine());
	}
	
	private IEnumerator AnimCastParticlesCoroutine () {
		casting = true;
		ball1 = (GameObject)Instantiate(magicBall1Particles);
		ball1.transform.parent = modelController.IsLeftFacing ? magicBallParentLeft : magicBallParentRight;
		// localPosition is set after parenting, so magicBallOffset is measured from the chosen
		// parent.
		ball1.transform.localPosition = magicBallOffset;
		
		yield return new WaitForSeconds(magicBallsSwapTime);
		
		if (casting) {
			Destroy(ball1);
			
			GameObject ball2 = (GameObject)Instantiate(magicBall2Particles);
			ball2.transform.parent = modelController.IsLeftFacing ? magicBallParentLeft : magicBallParentRight;
			ball2.transform.localPosition = magicBallOffset;
			
			casting = false;
		}
	}
	
	public void StopCast () {
		// Clearing the flag makes a waiting coroutine skip the swap to the second ball.
		casting = false;
		
		if (ball1 != null) {
			Destroy(ball1);
		}
	}
	
	public float GetLengthOfCastAnim () {
		return leftAnimation[ANIM_CAST].length;
	}
}
