/*
 * Stops every legacy ParticleEmitter in a target's hierarchy, then waits particlesEmitStopTime
 * seconds in a coroutine so live particles can fade before the target is destroyed. GetTarget
 * picks the target in priority order: this GameObject if destroyMyself is set, then
 * objectToDestroy, then the named child.
 */
using UnityEngine;
using System.Collections;

public class DestroyParticlesAction : AbstractAction 
{
	public bool destroyOnOn = true;
	
	public bool destroyMyself = true;
	
	public GameObject objectToDestroy;
	
	public string childObjectNameToDestroy = string.Empty;

	public float particlesEmitStopTime = 2;

	protected override void DoTriggerOn ()
	{
		if( destroyOnOn )
		{
			PerformDestruction();
		}
	}
	
	protected override void DoTriggerOff ()
	{
		if( !destroyOnOn )
		{
			PerformDestruction();
		}
	}
	
	private void PerformDestruction()
	{
		StartCoroutine(PerformDestructionCoroutine());
	}

	private IEnumerator PerformDestructionCoroutine()
	{
		// Resolved once before the wait, so changing objectToDestroy during the delay does not
		// redirect this destruction.
		GameObject target = GetTarget();
		StopParticles( target );
		// WaitForSeconds counts scaled time, so a time scale of zero holds the destruction.
		yield return new WaitForSeconds( particlesEmitStopTime );
		Destroy( target );
	}

	private void StopParticles(GameObject target)
	{
		ParticleEmitter[] emitters = target.GetComponentsInChildren<ParticleEmitter>();
		foreach( ParticleEmitter emitter in emitters )
		{
			emitter.emit = false;
		}
	}

	private GameObject GetTarget()
	{
		if( destroyMyself )
		{
			return this.gameObject;
		}
		else if( objectToDestroy != null )
		{
			return objectToDestroy;
		}
		else
		{
			return transform.FindChild( childObjectNameToDestroy ).gameObject;
		}
	}
}
