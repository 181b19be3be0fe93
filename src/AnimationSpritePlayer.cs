/*
 * Plays a named PackedSprite animation on a repeating delay. Awake wires a Timer to PlayAnimation,
 * Update feeds it frame time, and each play chooses the next delay.
 */
using UnityEngine;

[RequireComponent(typeof(PackedSprite))]
public class AnimationSpritePlayer : MonoBehaviour {

	public enum Type{
		RANDOM,
		MAX
	}
	public string animationName;
	public bool autoOff;
	
	public Type type = Type.MAX;
	public float timeMin = 0.5f;
	public float timeMax = 10f;
	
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

	/// <summary>
	/// MAX always returns timeMax; RANDOM returns a float between timeMin and timeMax.
	/// </summary>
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
		GetComponent<PackedSprite>().PlayAnim(animationName);
		timer.Time = GetNextTime();
	}
}
