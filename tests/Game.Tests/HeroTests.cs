/*
 * Plays heroes against the cave by day and night: a thief stealing and fleeing, clicks wounding
 * heroes until they die and drop loot, a knight fighting a dragon, a mage freezing one, heroes
 * leaving at night, and nightmare waves. Heroes.Day sets up the day, and Spawn, Hit and Until
 * drive single heroes. OnFloor reads what lies on the sweeping floor, where drops, gems and
 * essences land.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>Heroes come by day, steal, fight and freeze dragons, fall to clicks and leave by night.</summary>
	public class HeroTests
	{
		private static T[] OnFloor<T>() where T : Component
		{
			return Managers.Objects.SweepingFloor.GetComponentsInChildren<T>();
		}

		[Fact]
		public void ByDayAWaveComesAndAThiefWalksToTheChestTakesItsGemsAndRunsOff()
		{
			Heroes h = Heroes.Day(delegate(Heroes hs)
			{
				// Auto-spawning from day 1 with this config brings a wave of one hero, which
				// arrives between 3.9 and 4.1 s.
				hs.Manager.startDayToAutoSpawn = 1;
				hs.Manager.configs[0] = new HeroManager.HeroManagerConfig { spawnHeroTimeMin = 5, spawnHeroTimeMax = 6, heroesNumberMax = 1 };
			});
			Chest chest = Managers.Objects.ChestManager.GetAllCaveChests()[0].GetComponent<Chest>();
			Managers.Objects.ChestManager.AddGems(GEM_TYPE.GEM_1A, 5);
			World.Run(3.9f);
			Assert.Empty(Managers.Objects.HeroManager.GetAllHeroes());
			World.Run(0.2f);
			ThiefCoordinator thief = (ThiefCoordinator)Assert.Single(Managers.Objects.HeroManager.GetAllHeroes());
			Assert.True(Managers.Audio.HeroWave.isPlaying);
			bool left = false;
			thief.HeroLeft += delegate { left = true; };

			Animation model = thief.GetComponent<DoubleModelController>().leftModel.animation;
			Assert.True(model.IsPlaying("sneak"));
			Heroes.Until(delegate { return model.IsPlaying("steal"); });
			// The thief steals from half a unit in front of the chest on z while it is open; the
			// five gems stay for 1.9 s and are all gone by 2.1 s.
			Assert.Equal(chest.transform.position + new Vector3(0, 0, -0.5f), thief.transform.position);
			Assert.Equal("open", chest.chestLvl1.GetCurAnim().name);
			Assert.Equal(5, chest.GetNumberOfGemsInChest());
			World.Run(1.9f);
			Assert.Equal(5, chest.GetNumberOfGemsInChest());
			World.Run(0.2f);
			Assert.Equal(0, chest.GetNumberOfGemsInChest());
			Assert.Equal("close", chest.chestLvl1.GetCurAnim().name);
			Assert.True(model.IsPlaying("runBag"));
			Heroes.Until(delegate { return left; });
			// The thief leaves at x = 14 and is destroyed within 0.6 s after HeroLeft fires.
			Assert.Equal(new Vector3(14, 0, 0), thief.transform.position);
			World.Run(0.6f);
			Assert.True(thief == null);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void ClicksHitAThiefWithItsLootTillItDiesDroppingItsItemsTheLootAndAnEssence()
		{
			Heroes h = Heroes.Day();
			Managers.Objects.ChestManager.AddGems(GEM_TYPE.GEM_1A, 3);
			Managers.Objects.ChestManager.AddGems(GEM_TYPE.GEM_2A, 2);
			ThiefCoordinator thief = Heroes.Spawn(h.Thief);
			AbstractHeroCoordinator killed = null;
			Managers.Objects.HeroManager.HeroKilledEvent += delegate(AbstractHeroCoordinator hero) { killed = hero; };
			// Waits until the thief has taken all five gems, so they are its loot when it dies.
			Heroes.Until(delegate { return Managers.Objects.ChestManager.GetNumberOfAllGems() == 0; });
			HeroKillingScript kill = thief.GetComponent<HeroKillingScript>();

			// One hit leaves 5 of 6 lives and stops the thief: it stays put for 0.4 s and moves
			// again by 0.6 s.
			Heroes.Hit(thief, 1);
			Assert.Equal(5, kill.ActualLives);
			Assert.True(thief.GetComponent<DoubleModelController>().leftModel.animation.IsPlaying("hitBag"));
			Assert.True(thief.audio.isPlaying);
			Vector3 at = thief.transform.position;
			World.Run(0.4f);
			Assert.Equal(at, thief.transform.position);
			World.Run(0.2f);
			Assert.NotEqual(at, thief.transform.position);
			Heroes.Hit(thief, 1);
			// The second hit drops an item, and the sixth kills the thief, fires HeroKilledEvent
			// and sets it running with its collider shrunk to 0.01.
			Assert.Single(OnFloor<HeroDropItemScript>());
			Heroes.Hit(thief, 3);
			Assert.Null(killed);
			Assert.False(thief.IsOnRun);
			Heroes.Hit(thief, 1);
			Assert.Same(thief, killed);
			Assert.True(thief.IsOnRun);
			Assert.Equal(new Vector3(0.01f, 0.01f, 0.01f), thief.GetComponentInChildren<BoxCollider>().size);
			HeroDropItemScript[] drops = OnFloor<HeroDropItemScript>();
			Assert.Equal(3, drops.Length);
			// The stolen loot lands within a unit of the body, 3 GEM_1A and 2 GEM_2A, with an
			// essence at the body and one slash per hit, six in all.
			GemScript[] gems = OnFloor<GemScript>();
			Assert.Equal(3, System.Array.FindAll(gems, delegate(GemScript g) { return g.type == GEM_TYPE.GEM_1A; }).Length);
			Assert.Equal(2, System.Array.FindAll(gems, delegate(GemScript g) { return g.type == GEM_TYPE.GEM_2A; }).Length);
			Assert.All(gems, delegate(GemScript g) { Assert.True(Vector3.Distance(g.transform.position, thief.transform.position) <= 1f); });
			HeroEssence essence = Assert.Single(OnFloor<HeroEssence>());
			Assert.Equal(thief.transform.position, essence.transform.position);
			Assert.Equal(6, System.Array.FindAll(PoolManager.Pools["Misc"].GetComponentsInChildren<Transform>(), delegate(Transform t) { return t.name == "slashPrefab(Clone)"; }).Length);

			int money = Managers.Player.Money;
			// The second click on the same drop adds nothing: money rises by 1 or 2, its "+n" text
			// shows, and the drop is despawned.
			Host.Click(drops[0].gameObject);
			Host.Click(drops[0].gameObject);
			World.Run(0.1f);
			Assert.InRange(Managers.Player.Money - money, 1, 2);
			Assert.Equal("+" + (Managers.Player.Money - money), PoolManager.Pools["Misc"].GetComponentInChildren<GraphicalInfoText>().text.Text);
			Assert.False(PoolManager.Pools["DropItems"].IsSpawned(drops[0].transform.parent));
			Assert.Equal(2, OnFloor<HeroDropItemScript>().Length);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void AThiefFindingNoChestGoesAtOnceAndOneStoppedWhileStealingTakesNothing()
		{
			Heroes h = Heroes.Day();
			GameObject chest = Managers.Objects.ChestManager.GetAllCaveChests()[0];
			Managers.Objects.ChestManager.UnregisterCaveChest(chest);
			Heroes.Spawn(h.Thief);
			// With no chest registered, the thief leaves at once.
			World.Run(0.1f);
			Assert.Empty(Managers.Objects.HeroManager.GetAllHeroes());

			Managers.Objects.ChestManager.RegisterCaveChest(chest);
			Managers.Objects.ChestManager.AddGems(GEM_TYPE.GEM_1A, 4);
			ThiefCoordinator thief = Heroes.Spawn(h.Thief);
			Heroes.Until(delegate { return chest.GetComponent<Chest>().chestLvl1.GetCurAnim().name == "open"; });
			// Killing the thief while the chest is open closes the chest, and all four gems stay
			// in it, with none spilled.
			Heroes.Hit(thief, 6);
			Assert.Equal("close", chest.GetComponent<Chest>().chestLvl1.GetCurAnim().name);
			Assert.True(thief.GetComponent<DoubleModelController>().leftModel.animation.IsPlaying("run"));
			World.Run(3f);
			Assert.Equal(4, Managers.Objects.ChestManager.GetNumberOfAllGems());
			Assert.Empty(OnFloor<GemScript>());
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void AKnightHomesOnADragonAndHurtsItWhileTheDragonHitsBackTillOneDies()
		{
			Heroes h = Heroes.Day();
			DragonCoordinator dragon = Heroes.Hatch();
			KnightCoordinator knight = Heroes.Spawn(h.Knight);
			Animation model = knight.GetComponent<DoubleModelController>().leftModel.animation;
			Assert.True(model.IsPlaying("walk"));
			Heroes.Until(delegate { return dragon.Fighting; });
			Assert.True(Vector3.Distance(knight.transform.position, dragon.transform.position) <= 1f);
			Heroes.Until(delegate { return model.IsPlaying("attack"); });
			// The knight fights from exactly 1 unit away on x.
			Assert.Equal(1f, Mathf.Abs(knight.transform.position.x - dragon.transform.position.x), 3);

			// Each knight hit takes 0.3 off the dragon's bar: 1 falls to 0.7, then to 0.1 after
			// two more hits, and the fourth kills the dragon. The bar is transparent 3.1 s after a
			// hit.
			knight.SendMessage("DealDamage");
			UIProgressBar bar = dragon.GetComponentInChildren<UIProgressBar>();
			Assert.Equal(0.7f, bar.Value, 3);
			Assert.Equal(1f, bar.color.a);
			// The dragon's hit back leaves the knight with 7 lives.
			dragon.SendMessage("DealDamage");
			Assert.Equal(7, knight.GetComponent<HeroKillingScript2>().ActualLives);
			World.Run(3.1f);
			Assert.Equal(0f, bar.color.a);
			knight.SendMessage("DealDamage");
			knight.SendMessage("DealDamage");
			Assert.Equal(0.1f, bar.Value, 3);
			Assert.Single(Managers.Objects.DragonManager.GetAllDragons());
			knight.SendMessage("DealDamage");
			// With the dragon dead, the knight stops attacking and walks again.
			Assert.Empty(Managers.Objects.DragonManager.GetAllDragons());
			Assert.False(model.IsPlaying("attack"));
			Assert.True(model.IsPlaying("walk"));
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void AMageFreezesADragonInIceThatFiveClicksCrack()
		{
			Heroes h = Heroes.Day();
			DragonCoordinator dragon = Heroes.Hatch();
			MageCoordinator mage = Heroes.Spawn(h.Mage);
			Heroes.Until(delegate { return mage.GetComponent<DoubleModelController>().leftModel.animation.IsPlaying("cast"); });
			Heroes.Until(delegate { return dragon.Frozen; });
			IceCube cube = dragon.IceCube.GetComponent<IceCube>();
			Assert.Equal(dragon.transform.position, cube.transform.position);
			Vector3 at = dragon.transform.position;
			World.Run(5f);
			Assert.Equal(at, dragon.transform.position);

			// Four hits show sprite 4 and hide the cube model while the dragon stays frozen. The
			// fifth frees it, hides every sprite and shows the model again, and the cube is gone
			// within 4.1 s.
			Heroes.Hit(cube, 4);
			Assert.True(dragon.Frozen);
			Assert.False(cube.cubes[4].IsHidden());
			Assert.False(cube.cubeModel.active);
			Heroes.Hit(cube, 1);
			Assert.False(dragon.Frozen);
			Assert.True(cube.cubeModel.active);
			Assert.True(System.Array.TrueForAll(cube.cubes, delegate(PackedSprite s) { return s.IsHidden(); }));
			World.Run(4.1f);
			Assert.True(cube == null);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void AtNightHeroesRunAwayAndThoseNotGoneInTenSecondsAreRemoved()
		{
			// The slow run speed keeps the thief in the cave, so the ten-second removal can be
			// observed.
			Heroes h = Heroes.Day(delegate(Heroes hs) { hs.Thief.GetComponent<ThiefWalkingScript>().runSpeed = 0.1f; });
			World.Run(8f);
			ThiefCoordinator thief = Heroes.Spawn(h.Thief);
			KnightCoordinator knight = Heroes.Spawn(h.Knight);
			World.Run(1f);
			h.Cave.Game.StartNight();
			World.Run(0.1f);

			Assert.True(thief.IsOnRun);
			Assert.True(knight.IsOnRun);
			Assert.False(Managers.Objects.HeroManager.enabled);
			// At night heroes run and spawning stops; any still present after 9.9 s are removed by
			// 10.1 s.
			World.Run(9.8f);
			Assert.False(thief == null);
			World.Run(0.2f);
			Assert.Empty(Managers.Objects.HeroManager.GetAllHeroes());
			Assert.Empty(Host.Errors);
		}

		[Theory]
		[InlineData(false, 4f, 2, 6)]
		[InlineData(true, 3f, 3, 9)]
		public void ANightmareProfileSendsBiggerWavesOfTougherHeroesMoreOften(bool nightmare, float spawnTime, int wave, int lives)
		{
			Heroes.Day(delegate(Heroes hs)
			{
				hs.Cave.SaveData.nightmare = nightmare;
				hs.Manager.startDayToAutoSpawn = 1;
				hs.Manager.configs[0] = new HeroManager.HeroManagerConfig { spawnHeroTimeMin = 4, spawnHeroTimeMax = 5, heroesNumberMin = 2, heroesNumberMax = 2 };
			});
			// Normal: no heroes at 2.9 s and two at 3.1 s, with 6 lives each. Nightmare: none at
			// 1.9 s and three at 2.1 s, with 9 lives each.
			World.Run(spawnTime - 1.1f);
			Assert.Empty(Managers.Objects.HeroManager.GetAllHeroes());
			World.Run(0.2f);
			AbstractHeroCoordinator[] heroes = Managers.Objects.HeroManager.GetAllHeroes();
			Assert.Equal(wave, heroes.Length);
			World.Run(0.1f);
			Heroes.Hit(heroes[0], lives - 1);
			Assert.False(heroes[0].IsHeroDead());
			Heroes.Hit(heroes[0], 1);
			Assert.True(heroes[0].IsHeroDead());
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void AKnightKilledInAFightDropsAnItemAtEachOfItsFourStagesAndSetsTheDragonFree()
		{
			Heroes h = Heroes.Day();
			DragonCoordinator dragon = Heroes.Hatch();
			KnightCoordinator knight = Heroes.Spawn(h.Knight);
			Heroes.Until(delegate { return dragon.Fighting; });
			int[] drops = new int[8];
			for (int i = 0; i < 8; i++)
			{
				Heroes.Hit(knight, 1);
				drops[i] = OnFloor<HeroDropItemScript>().Length;
			}
			// Eight hits kill the knight, with a drop after every second hit, four in all. Its
			// death frees the dragon and leaves an essence, and a further hit drops nothing.
			Assert.Equal(new int[] { 0, 1, 1, 2, 2, 3, 3, 4 }, drops);
			Assert.True(knight.IsOnRun);
			Assert.False(dragon.Fighting);
			Assert.Single(OnFloor<HeroEssence>());
			Heroes.Hit(knight, 1);
			Assert.Equal(4, OnFloor<HeroDropItemScript>().Length);
			Assert.Empty(Host.Errors);
		}
	}
}
