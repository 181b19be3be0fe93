/*
 * Plays the named animation on the assigned SuperSprite on the on signal; off does nothing.
 */
using UnityEngine;


public class SuperSpriteAnimationAction : AbstractAction {
	
	public string animationName;
	public SuperSprite superSpriteToAnim;
	
	protected override void DoTriggerOn ()
	{
		superSpriteToAnim.PlayAnim(animationName);
	}
	protected override void DoTriggerOff ()
	{
	}
}
