/*
 * Emits on or off signals from a timer started in Awake, choosing a new delay after each firing.
 */
using UnityEngine;

public class TimedTrigger : AbstractTrigger {
	
	public enum TIME_TYPE{
		MAX,
		RANDOM
	}
	
	public bool autoOff = true;
	public bool sendOn = true;
	
	public TIME_TYPE type = TIME_TYPE.MAX;
	public float timeToTriggerMin = 2f;
	public float timeToTriggerMax = 10f;
	
	
	private Timer timer;
	void Awake()
	{
		timer = new Timer();
		timer.Time = GetTime();
		timer.AutoOff = autoOff;
		timer.TimeIsUpEvent += SendTriggers;
		timer.Active = true;
	}
	void Update () {
		timer.Update(Time.deltaTime);
	}
	
	private float GetTime()
	{
		if(type == TIME_TYPE.MAX)
		{
			return timeToTriggerMax;
		}
		// RANDOM with the defaults gives a delay between 2 and 10 seconds.
		return Random.Range(timeToTriggerMin, timeToTriggerMax);
	}
	
	void SendTriggers()
	{
		if(sendOn)
		{
			SendTriggerOn();
		}else{
			SendTriggerOff();
		}
		
		timer.Time = GetTime();
	}
}
