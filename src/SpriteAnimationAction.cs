/*
 * Plays a named animation on the assigned sprite, from frame 0 or a random frame. On off it
 * reverts to the static frame when enabled.
 */
using UnityEngine;


public class SpriteAnimationAction : AbstractAction {
	
	public string animationName;
	public AutoSpriteBase spriteToAnim;
	public bool randomizeFirstFrame = false;
	public bool offRevertsToStatic = true;
	
	protected override void DoTriggerOn ()
	{
		int firstFrame = randomizeFirstFrame ? GetRandomFrame() : 0;
		spriteToAnim.PlayAnim(animationName, firstFrame);
	}
	protected override void DoTriggerOff ()
	{
		if(offRevertsToStatic)
		{
			spriteToAnim.RevertToStatic();
		}
	}
	
	private int GetRandomFrame()
	{
		int animationLength = spriteToAnim.GetAnim(animationName).GetFrameCount();
		// For a 12-frame animation this yields 0 to 11.
		return Random.Range(0, animationLength);
	}
}
