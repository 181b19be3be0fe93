/*
 * Checks what nightfall does to the cave floor. A killed thief's drop and essence, a floor gem and
 * pooled food each go back to their own pool. A plain DestroyBySweep object goes at once, and one
 * with a delay stays until its delay has run out.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The floor swept at nightfall (SweepingFloorScript, DestroyBySweep).</summary>
	public class SweepTests
	{
		[Fact]
		public void NightfallSweepsTheFoodGemsDropsEssencesAndLitterLeftOnTheFloor()
		{
			Heroes h = Heroes.Day();
			Transform floor = Managers.Objects.SweepingFloor.transform;
			Heroes.Kill(Heroes.Spawn(h.Thief));
			Transform drop = floor.GetComponentInChildren<HeroDropItemScript>().transform.parent;
			Transform essence = floor.GetComponentInChildren<HeroEssence>().transform;
			Transform gem = Creatures.FloorGem(new Vector3(1, 0, 1)).transform;
			Transform food = PoolManager.Pools["Misc"].Spawn(Managers.Prefabs.foodPrefabLvl1);
			food.parent = floor;
			GameObject bone = Cave.Child(floor, "Bone");
			bone.AddComponent<DestroyBySweep>();
			GameObject skull = Cave.Child(floor, "Skull");
			skull.AddComponent<DestroyBySweep>().destroyDelay = 1f;
			World.Run(0.1f);
			Assert.Equal(8, floor.childCount);

			h.Cave.Game.StartNight();
			World.Run(0.1f);
			Assert.False(PoolManager.Pools["Gems"].IsSpawned(gem));
			Assert.False(PoolManager.Pools["Misc"].IsSpawned(food));
			Assert.False(PoolManager.Pools["Misc"].IsSpawned(essence));
			Assert.False(PoolManager.Pools["DropItems"].IsSpawned(drop));
			Assert.True(bone == null);
			// The skull's destroyDelay of 1 s keeps it on the floor through the first 0.1 s, as
			// the only child left; the next second clears it.
			Assert.Same(skull.transform, floor.GetChild(0));
			World.Run(1f);
			Assert.Equal(0, floor.childCount);
			Assert.Empty(Host.Errors);
		}
	}
}
