using UnityEngine;
using System.Collections;
	
/// <summary>
/// Auto destroy particles gameObject this component is attached after a random time
/// </summary>
public class AutoDestroyParticlesAction : AbstractAction 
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
	public float particlesEmitStopTime = 2;

	private float remainingTimeToDestroy;
	private Timer timer;
		
	/// <summary>
	/// Awake.
	/// </summary>
	void Awake()
	{	
		timer = new Timer();
		// Picked once in Awake. Total life after On is this time plus particlesEmitStopTime, e.g.
		// 10 + 2 = 12 s in MAX mode.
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
		timer.Update( Time.deltaTime );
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
	
	/// <summary>
	/// Destroys the myself.
	/// </summary>
	private void DestroyMyself()
	{
		StartCoroutine(DestroyMyselfCoroutine());
	}

	private IEnumerator DestroyMyselfCoroutine()
	{
		// Emission stops first so existing particles can finish before the object is destroyed.
		StopParticles( this.gameObject );
		yield return new WaitForSeconds( particlesEmitStopTime );
		Destroy(this.gameObject);
	}

	private void StopParticles(GameObject target)
	{
		// Covers emitters on this object and on its active children.
		ParticleEmitter[] emitters = target.GetComponentsInChildren<ParticleEmitter>();
		foreach( ParticleEmitter emitter in emitters )
		{
			emitter.emit = false;
		}
	}
}
