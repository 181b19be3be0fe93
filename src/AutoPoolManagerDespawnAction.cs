using UnityEngine;
	
/// <summary>
/// Auto despawn with poolManager gameObject this component is attached after a random time
/// </summary>
public class AutoPoolManagerDespawnAction : AbstractAction 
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
	
	public bool realTime;

	public string poolName = "Particles";

	private float remainingTimeToDestroy;
	private Timer timer;
		
	/// <summary>
	/// Awake.
	/// </summary>
	void Awake()
	{	
		timer = new Timer();
		// Awake runs once per instance, so a respawned object keeps the duration picked the first
		// time.
		timer.Time = GetNewTimeToDestroy();
		timer.AutoOff = true;
		// realTime is read only here, so changing it after Awake has no effect.
		timer.RealTime = realTime;
		
		timer.TimeIsUpEvent += DestroyMyself;
		timer.Active = false;
	}
	
	/// <summary>
	/// Update.
	/// </summary>
	void Update()
	{
		timer.Update( Time.deltaTime );
	}
	
	/// <summary>
	/// Despawn with PoolManager
	/// </summary>
	private void DestroyMyself()
	{
		// Returns the object to the named pool instead of destroying it; poolName must name the
		// pool it was spawned from.
		PoolManager.Pools[ poolName ].Despawn( transform );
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
		timer.Active = true;
	}
	
	/// <summary>
	/// Do the trigger off.
	/// </summary>
	protected override void DoTriggerOff ()
	{
	}
}
