/*
 * Plays a configured clip on the required Animation component when the trigger turns on or off.
 * Each direction has its own enable flag and playback speed.
 */
using UnityEngine;

/*
 * Requires Animation.
 * */
[RequireComponent(typeof(Animation))]
public class AnimationAction : AbstractAction 
{
		
	public AnimationClip clipOn;
	public AnimationClip clipOff;

	public bool playAtOn = true;
	/// <summary>
	/// Defaults to false, so only the on signal plays a clip unless this is enabled.
	/// </summary>
	public bool playAtOff;

	public float animationSpeedOn = 1;
	public float animationSpeedOff = 1;
	
	/// <summary>
	/// Do the trigger on.
	/// </summary>
	protected override void DoTriggerOn()
	{
		if( playAtOn )
		{
			animation.clip = clipOn;
			// AddClip registers the clip under its name so the indexer on the next line can find
			// its state and set its speed; Play then starts the default clip assigned just above.
			animation.AddClip( clipOn, clipOn.name );
			animation[clipOn.name].speed = animationSpeedOn;
			animation.Play();
		}
	}
	
	/// <summary>
	/// Do the trigger off.
	/// </summary>
	protected override void DoTriggerOff()
	{
		if( playAtOff )
		{
			animation.clip = clipOff;
			animation.AddClip( clipOff, clipOff.name );
			animation[clipOff.name].speed = animationSpeedOff;
			animation.Play();
		}		
	}

}
