/*
 * Tests the essence a killed hero leaves on the floor. Clicking it strikes another hero with a
 * bolt and counts the essence; left alone, it expires. Essence finds the one under the sweeping
 * floor, and the "Misc" and "Particles" pools show whether the essence and the drawn bolt are
 * live.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>A killed hero's essence, clicked, strikes a hero with lightning; left alone it evaporates.</summary>
	public class EssenceTests
	{
		private static HeroEssence Essence()
		{
			return Managers.Objects.SweepingFloor.GetComponentInChildren<HeroEssence>();
		}

		[Fact]
		public void ClickingAnEssenceSendsABoltThatKillsAHeroNotFleeingAndCountsTheEssence()
		{
			SpriteText label = null;
			// The label is added to the GUI during setup so the test can read the essence count it
			// shows.
			Heroes h = Heroes.Day(delegate(Heroes hs) { label = Cave.Child(hs.Cave.Gui.transform, "EssenceLabel").AddComponent<EssenceLabel>().GetComponent<SpriteText>(); });
			ThiefCoordinator fleeing = Heroes.Spawn(h.Thief);
			World.Run(1f);
			KnightCoordinator knight = Heroes.Spawn(h.Knight);
			// A killed thief is on the run, so the bolt has to pick the knight.
			Heroes.Kill(fleeing);
			HeroEssence essence = Essence();
			Assert.True(PoolManager.Pools["Misc"].IsSpawned(essence.transform));
			Assert.Equal("0", label.Text);

			Host.Click(essence.transform.Find("view").gameObject);
			LightningBoltController bolt = (LightningBoltController)Object.FindObjectOfType(typeof(LightningBoltController));
			Assert.Same(knight.transform, bolt.target);
			Assert.Equal(23, bolt.hitPointsDamage);
			Assert.Equal(1, Managers.Player.Essences);
			Assert.Equal("1", label.Text);
			World.Run(0.02f);
			Assert.False(PoolManager.Pools["Misc"].IsSpawned(essence.transform));
			LightningBolt drawn = PoolManager.Pools["Particles"].GetComponentInChildren<LightningBolt>();
			Assert.Same(knight.transform, drawn.target);
			Assert.True(drawn.emitting);
			// The zig count is the bolt's length times 12.5, rounded: a knight 4 units away gives
			// 50 zigs.
			Assert.Equal(Mathf.RoundToInt(Vector3.Distance(knight.transform.position, essence.transform.position) * 12.5f), drawn.zigs);
			Assert.NotNull(GameObject.Find("KnightElectric(Clone)"));
			// The struck knight's meshes are hidden while the electric effect plays, and it is
			// dead only once the effect ends, 0.3 s later.
			Assert.All(knight.GetComponentsInChildren<SkinnedMeshRenderer>(), delegate(SkinnedMeshRenderer r) { Assert.False(r.enabled); });
			Assert.False(knight.IsHeroDead());

			World.Run(0.3f);
			Assert.True(knight.IsHeroDead());
			Assert.True(knight.IsOnRun);
			Assert.Null(GameObject.Find("KnightElectric(Clone)"));
			Assert.True(bolt == null);
			Assert.False(PoolManager.Pools["Particles"].IsSpawned(drawn.transform));
			Assert.Equal(1, Managers.Objects.Achievements.HeroesChainedInRow);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void AnEssenceLeftAloneEvaporatesAndOneWithNoHeroToStrikeOnlyCounts()
		{
			Heroes h = Heroes.Day();
			Heroes.Kill(Heroes.Spawn(h.Thief));
			HeroEssence essence = Essence();
			Managers.Objects.Achievements.HeroesChainedInRow = 3;
			// An untouched essence lasts between 9.9 and 10.1 s, and its expiry resets the chain
			// of heroes killed in a row, set to 3 here.
			World.Run(9.9f);
			Assert.True(PoolManager.Pools["Misc"].IsSpawned(essence.transform));
			World.Run(0.2f);
			Assert.False(PoolManager.Pools["Misc"].IsSpawned(essence.transform));
			Assert.Null(Essence());
			Assert.Equal(0, Managers.Objects.Achievements.HeroesChainedInRow);
			Assert.Equal(0, Managers.Player.Essences);

			Heroes.Kill(Heroes.Spawn(h.Thief));
			Managers.Objects.Achievements.HeroesChainedInRow = 3;
			// With no hero left to strike, a click sends no bolt but still counts the essence and
			// resets the chain.
			Host.Click(Essence().transform.Find("view").gameObject);
			Assert.Null(Object.FindObjectOfType(typeof(LightningBoltController)));
			Assert.Equal(1, Managers.Player.Essences);
			Assert.Equal(0, Managers.Objects.Achievements.HeroesChainedInRow);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void AnEssenceDroppedOutsideTheHeroAreaLandsOnItsEdge()
		{
			Heroes h = Heroes.Day();
			ThiefCoordinator thief = Heroes.Spawn(h.Thief);
			World.Run(0.5f);
			Vector3 at = thief.transform.position;
			Assert.True(at.x > 10f);
			Heroes.Kill(thief);
			// The thief died past x = 10, so the essence is placed at x = 10 and the dropped items
			// land at x = 9, checked to three decimals.
			Assert.Equal(new Vector3(10, at.y, at.z), Essence().transform.position);
			Assert.All(Managers.Objects.SweepingFloor.GetComponentsInChildren<HeroDropItemScript>(), delegate(HeroDropItemScript d)
			{
				Assert.Equal(9f, d.transform.position.x, 3);
			});
			Assert.Empty(Host.Errors);
		}
	}
}
