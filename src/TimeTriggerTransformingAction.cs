/*
 * Delays an incoming on signal. On restarts a Timer with a fresh delay, and when it runs out
 * SendTrigger emits on or off as sendOn selects; off stops the timer only if offTriggerable is
 * set.
 */
using UnityEngine;

public class TimeTriggerTransformingAction : AbstractTriggerTransformingAction {
	
	public enum TIME_TYPE{
		MAX,
		RANDOM
	}
	public bool autoOff = true;
	public bool sendOn = true;
	
	public bool triggerOnStart = false;
	public bool offTriggerable = false;
	
	public TIME_TYPE type = TIME_TYPE.MAX;
	public float timeMin;
	public float time;
	
	
	private Timer timer;
	void Awake()
	{
		timer = new Timer();
		timer.Time = GetNextTime();
		timer.AutoOff = autoOff;
		timer.TimeIsUpEvent += SendTrigger;
		// With triggerOnStart the timer already runs from Awake, without waiting for an on signal.
		timer.Active = triggerOnStart;
	}
	
	private void SendTrigger()
	{
		if(sendOn)
		{
			SendTriggerOn();
		}else{
			SendTriggerOff();
		}
	}
	
	protected override void DoTriggerOn ()
	{
		timer.Time = GetNextTime();
		timer.ResetTime();
		timer.Active = true;
	}

	protected override void DoTriggerOff ()
	{
		if(offTriggerable) //off will stop the timer
		{
			timer.Active = false;
		}
	}
	void Update () {
		timer.Update(Time.deltaTime);
	}
	
	private float GetNextTime()
	{
		if(type == TIME_TYPE.MAX)
		{
			return time;
		}
		// RANDOM picks between timeMin and time; MAX always uses time.
		return Random.Range(timeMin, time);
	}
}
