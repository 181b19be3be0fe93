/*
 * Spawns the prefab from the named pool, either relative to this object or in world space; off
 * does nothing.
 */
using UnityEngine;

public class SpawnPoolManagerObjectAction : AbstractAction {
	
	public Vector3 position;
	public bool isPositionLocal = true;
	public string poolName = "Particles";
	public Transform prefab;
	
	public bool useParticleEmitterSpawn = false;
	
	
	protected override void DoTriggerOn ()
	{
		// With isPositionLocal, a position of (0,1,0) on an object at (5,0,0) spawns at (5,1,0),
		// ignoring rotation and scale.
		Vector3 useOffset = isPositionLocal ? transform.position+position : position;
		if(useParticleEmitterSpawn)
		{
			ParticleEmitter pe = prefab.GetComponent<ParticleEmitter>();
			PoolManager.Pools[poolName].Spawn(pe, useOffset, Quaternion.identity);
		}else{
			PoolManager.Pools[poolName].Spawn(prefab, useOffset, Quaternion.identity);
		}
		
	}
	protected override void DoTriggerOff ()
	{
	}

}
