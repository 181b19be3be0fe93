/*
 * While activated, each press of F7 spawns a collectable mana ball from the "Misc" pool and
 * parents it to the sweeping floor.
 */
using UnityEngine;

public class CreateManaCheat : AbstractCheat {
	
	public CreateManaCheat() {
	}
	
	private void Update() {
		if (Activated) {
			if (Input.GetKeyDown("f7")) {
				// The integer overload excludes 5, so x and z are whole numbers from -5 to 4.
				float x = Random.Range(-5, 5);
				float z = Random.Range(-5, 5);
				
				Transform manaBall = PoolManager.Pools["Misc"].Spawn(Managers.Prefabs.manaBallCollectablePrefab);
				manaBall.parent = Managers.Objects.SweepingFloor.transform;
				manaBall.localPosition = new Vector3(x, 0.0f, z);
			}
		}
	}
}
