/*
 * PlayMaker action that hands an object back to the PoolManager pool named poolName, optionally
 * moving it under that pool's group transform first, and then finishes.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("BrivaVia")]
	public class PoolDespawnObjectAction : FsmStateAction
	{
		public string poolName;
		public FsmOwnerDefault objectToDespawn;
		public bool reparent;

		public override void OnEnter()
		{
			GameObject goToDespawn = Fsm.GetOwnerDefaultTarget(objectToDespawn);
			if (reparent) {
				// Reparenting happens before Despawn, so the object is already under the pool's
				// group when it is despawned.
				goToDespawn.transform.parent = PoolManager.Pools[poolName].group;
			}
			PoolManager.Pools[poolName].Despawn(goToDespawn.transform);
			Finish();
		}

		public override void Reset()
		{
			poolName = string.Empty;
			objectToDespawn = null;
			reparent = false;
		}
	}
}
