using UnityEngine;
	
/// <summary>
/// Auto destroy gameObject this compoment is attached after a random time
/// </summary>
public class AutoDestroyAction : AbstractAction 
{
	// How to generate random time
	public enum TIME_MODE
	{
		RANDOM,
		MAX
	}

	// Variables
	public TIME_MODE timeMode = TIME_MODE.MAX;
	
	public float timeBeforeDestroyMin = 5;
	public float timeBeforeDestroyMax = 10;	

	private float remainingTimeToDestroy;
	private Timer timer;
		
	/// <summary>
	/// Awake.
	/// </summary>
	void Awake()
	{	
		timer = new Timer();
		// The duration is picked once in Awake; in RANDOM mode it falls between 5 and 10 s by
		// default, and later changes to mode or range are ignored.
		timer.Time = GetNewTimeToDestroy();
		timer.AutoOff = true;
		
		timer.TimeIsUpEvent += DestroyMyself;
		timer.Active = false;
	}
	
	/// <summary>
	/// Update.
	/// </summary>
	void Update()
	{
		// Advances with scaled frame time.
		timer.Update( Time.deltaTime );
	}
	
	/// <summary>
	/// Destroys the myself.
	/// </summary>
	private void DestroyMyself()
	{
		Destroy(this.gameObject);
	}

	/// <summary>
	/// Gets the new time to destroy.
	/// </summary>
	/// <returns>
	/// The new time to destroy.
	/// </returns>
	private float GetNewTimeToDestroy()
	{
		if( timeMode == TIME_MODE.RANDOM )
			return Random.Range(timeBeforeDestroyMin, timeBeforeDestroyMax);
		return timeBeforeDestroyMax;
	}

	/// <summary>
	/// Do the trigger on.
	/// </summary>
	protected override void DoTriggerOn ()
	{
		// Starts the countdown; Off does not stop it, so once On arrives the object is destroyed.
		timer.Active = true;
	}
	
	/// <summary>
	/// Do the trigger off.
	/// </summary>
	protected override void DoTriggerOff ()
	{
	}
}
