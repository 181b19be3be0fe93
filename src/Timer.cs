using UnityEngine;

/// <summary>
/// A pretty simple Timer
/// Calls an event when times is up.
/// You can use this for more complex implementations, but from practical point of view this implementation is very usefull for quick stuff.
/// </summary>
public class Timer {

	public delegate void TimeDelegate();

	private float remainingTime;
	public float RemainingTime
	{
		get
		{
			return remainingTime;
		}
	}
	
	/// <summary>
	/// Loads the remaining time - useful for savegames.
	/// </summary>
	/// <param name='time'>
	/// Time.
	/// </param>
	public void LoadRemainingTime(float time)
	{
		// In real-time mode the deadline is rebuilt from now; frame mode only sets the countdown.
		if (this.RealTime)
		{
			this.nextTime = UnityEngine.Time.realtimeSinceStartup + time;
			this.remainingTime = time;
		}
		else
		{
			this.remainingTime = time;
		}
	}
	
	/// <summary>
	/// This represents the time for the timer.
	/// </summary>
	private float timeToTime;
	public float Time
	{
		get
		{
			return timeToTime;
		}
		set
		{
			timeToTime = value;
			// Setting Time also restarts the countdown.
			ResetTime();
		}
	}
		
	/// <summary>
	/// If active changes the value to true. If the value is changed remainingTime will be reset.
	/// </summary>
	private bool active = true;
	public bool Active
	{
		get
		{
			return active;
		}
		set
		{
			active = value;
			if (active)
			{
				// Activating rebuilds the real-time deadline but leaves remainingTime alone, so a
				// frame-mode timer resumes where it stopped.
				this.nextTime = UnityEngine.Time.realtimeSinceStartup + this.timeToTime;
			}
		}
	}
	
	/// <summary>
	/// If auto off is true the timer will be auto off when its time is up.
	/// </summary>
	private bool autoOff = true;
	public bool AutoOff
	{
		get
		{
			return autoOff;
		}
		set
		{
			autoOff = value;
		}
	}
	
	private bool realTime = false;
	
	public bool RealTime
	{
		get
		{
			return realTime;
		}
		set
		{
			realTime = value;
		}
	}
	
	private float nextTime;
	
	/// <summary>
	/// This event is called when time is up.
	/// </summary>
	public event TimeDelegate TimeIsUpEvent;
	
	
	/// <summary>
	/// Updates the timer by the specified tpf. Should be called one time in an update loop.
	/// </summary>
	/// <param name='tpf'>
	/// The TimePerFrame from the update function.
	/// </param>
	public void Update(float tpf)
	{
		if (!Active) return;

		if (this.RealTime)
		{
			// Real-time mode ignores tpf and measures against realtimeSinceStartup, which is
			// independent of timeScale.
			this.remainingTime = nextTime - UnityEngine.Time.realtimeSinceStartup;
		}
		else
		{
			this.remainingTime -= tpf;
		}
		
		if (remainingTime <= 0)
		{
			// The period is added rather than reset, so overshoot carries over and intervals do
			// not drift. Example: period 2 and remaining -0.3 gives 1.7. The event fires at most
			// once per Update.
			if (this.RealTime)
			{
				this.nextTime += this.timeToTime;
				this.remainingTime += this.timeToTime;
			}
			else
			{
				this.remainingTime += this.timeToTime;
			}
			
			// AutoOff applies before the event is raised, so a handler can set Active again to
			// restart.
			if (AutoOff) Active = false;
			
			if (TimeIsUpEvent != null)
			{
				TimeIsUpEvent(); //raise event
			}
		}
	}
	
	public void ResetTime()
	{
		if (this.RealTime)
		{
			this.nextTime = UnityEngine.Time.realtimeSinceStartup + this.timeToTime;
			this.remainingTime = this.timeToTime;
		}
		else
		{
			this.remainingTime = this.timeToTime;
		}
	}
	
	/// <summary>
	/// Remaps the time and sets a new time value without reseting the timer. 
	/// Useful for timers that are running long and the time should be remapped.
	/// </summary>
	public void RemapTime(float newTime)
	{
		if (this.RealTime)
		{
			// diff is when the current period began. The new deadline is that start plus the new
			// period, moved forward by whole periods if already past.
			float diff = nextTime - this.timeToTime;
			this.timeToTime = newTime;
			this.nextTime = diff + this.timeToTime;
			
			//could be a problem on very low fpss
			while (this.nextTime <= UnityEngine.Time.realtimeSinceStartup)
			{
				this.nextTime += this.timeToTime;	
			}
			
			this.remainingTime = nextTime - UnityEngine.Time.realtimeSinceStartup;
		}
		else
		{
			
			float actTime;
			// A zero Time is treated as 1 to avoid dividing by zero.
			if (this.Time != 0)
			{
				actTime = this.Time;
			}
			else
			{
				actTime = 1;
				Debug.LogWarning("Beware: Time was ZERO!");
			}

		
			// Frame mode scales the remainder proportionally. Example: 3 of 10 left with new time
			// 20 gives 6 left.
			float time = this.remainingTime * (newTime / actTime);
			this.timeToTime = newTime;
			this.remainingTime = time;
		}
	}	
}
