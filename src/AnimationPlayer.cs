/*
 * Replays a legacy Animation clip on a repeating delay. Awake sets up a Timer with the first delay
 * and subscribes PlayAnimation, Update advances it by frame time, and each playback chooses the
 * next delay.
 */
using UnityEngine;

[RequireComponent(typeof(Animation))]
public class AnimationPlayer : MonoBehaviour {

	public enum Type{
		RANDOM,
		MAX
	}
	public AnimationClip clip;
	public bool autoOff;
	
	public Type type = Type.MAX;
	public float timeMin = 0.5f;
	public float timeMax = 10f;
	public float animationSpeed = 1f;
	

	private Timer timer;
	void Awake()
	{
		timer = new Timer();
		timer.Time = GetNextTime();
		timer.AutoOff = autoOff;
		timer.TimeIsUpEvent += PlayAnimation;
		timer.Active = true;
	}
	void Update () {
		timer.Update(Time.deltaTime);
	}

	private float GetNextTime()
	{
		if(type == Type.MAX )
		{
			return timeMax;
		}
		return Random.Range(timeMin, timeMax); 
	}
	
	private void PlayAnimation()
	{
		// The speed is set through the clip's AnimationState by name, so the clip must be in the
		// Animation component's list.
		animation.clip = clip;
		animation[clip.name].speed = animationSpeed;
		animation.Play();
		timer.Time = GetNextTime();
	}
}
