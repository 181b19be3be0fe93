using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>Gems (MakeGemScript, MakeGemAI, GemScript, GemPickUp, GemPickUpAction, GemManager,
	/// ChestManager, Chest, ChestProgressScript, GemProgressBarScript).</summary>
	public class GemTests
	{
		private static GemScript[] FloorGems()
		{
			return Managers.Objects.SweepingFloor.GetComponentsInChildren<GemScript>();
		}

		private static Chest TheChest()
		{
			return Managers.Objects.ChestManager.GetAllCaveChests()[0].GetComponent<Chest>();
		}

		private static void Hover(GemScript gem)
		{
			Host.MouseEnter(gem.transform.Find("view/@model").gameObject);
		}

		/// <summary>A new dragon's first gem comes 2 s after it hatches, beside its gem creator; hovering it counts it
		/// in the chest at once (the chest opens), and it flies to the chest and is despawned there (the chest shuts).</summary>
		[Fact]
		public void ADragonMakesAGemWhichAHoverSendsFlyingIntoTheChestWhereItCounts()
		{
			Cave c = Cave.NewGame(delegate(Cave cave) { cave.Clock.dayTimes = new float[] { 600f }; });
			c.StartDay();
			GameObject dragon = Cave.Hatch(Managers.Objects.DragonManager.GetAllNests()[0]);
			World.Run(1.9f);
			Assert.Empty(FloorGems());
			Assert.True(World.RunUntil(() => FloorGems().Length == 1, 1.5f));
			GemScript gem = FloorGems()[0];
			Assert.Equal(GEM_TYPE.GEM_1A, gem.type);
			Assert.True(Vector3.Distance(gem.transform.position, dragon.transform.Find("view/GemCreator").position) <= 0.5f);

			Chest chest = TheChest();
			World.Run(0.1f);
			Hover(gem);
			Assert.Equal(1, chest.GetGemCount(GEM_TYPE.GEM_1A));
			Assert.Equal("open", chest.chestLvl1.GetCurAnim().name);
			Assert.Empty(FloorGems());
			Assert.False(gem.GetComponent<GemPickUp>().enabled);
			World.Run(0.5f);
			Assert.True(gem.gameObject.active);
			World.Run(0.6f);
			Assert.False(gem.gameObject.active);
			Assert.Equal(chest.transform.position + Vector3.up, gem.transform.position);
			Assert.Equal("close", chest.chestLvl1.GetCurAnim().name);
			Assert.Equal(1, Managers.Objects.ChestManager.GetNumberOfAllGems());
			Assert.Empty(Host.Errors);
		}

		/// <summary>A gem made by the game's GemManager and dropped on the cave floor, as a dragon drops it.</summary>
		private static GemScript FloorGem(GEM_TYPE type)
		{
			Transform gem = Managers.Gems.CreateNewGem(type);
			gem.parent = Managers.Objects.SweepingFloor.transform;
			World.Run(0.1f);
			return gem.GetComponent<GemScript>();
		}

		/// <summary>Gems fill chests up to their capacity; with every chest full a gem says "chestsFull" and stays; it
		/// goes to the first chest with room, and an upgrade raises the capacity (and shows the next chest model).</summary>
		[Fact]
		public void WithEveryChestFullAGemSaysChestsFullAndWaitsForAChestWithRoom()
		{
			Cave c = Cave.NewGame();
			c.StartDay();
			Chest first = TheChest();
			Assert.Equal(40, Managers.Objects.ChestManager.AddGems(GEM_TYPE.GEM_1A, 45));
			GemScript gem = FloorGem(GEM_TYPE.GEM_2A);
			Hover(gem);
			Assert.Equal("The chests are full!", PoolManager.Pools["Texts"].GetComponentInChildren<SpriteText>().Text);
			Assert.Same(gem, Assert.Single(FloorGems()));
			Assert.True(gem.GetComponent<GemPickUp>().enabled);

			GameObject second = (GameObject)Object.Instantiate(Managers.Prefabs.chestPrefab);
			Managers.Objects.ChestManager.RegisterCaveChest(second);
			World.Run(0.1f);
			Hover(gem);
			Assert.Empty(FloorGems());
			Assert.Equal(1, second.GetComponent<Chest>().GetGemCount(GEM_TYPE.GEM_2A));
			Assert.Equal(0, first.GetGemCount(GEM_TYPE.GEM_2A));

			Managers.Player.Chest2Upgrade = true;
			Assert.Equal(50, first.Capacity);
			Assert.False(first.chestLvl1.gameObject.active);
			Assert.True(first.chestLvl2.gameObject.active);
			Hover(FloorGem(GEM_TYPE.GEM_3A));
			Assert.Equal(1, first.GetGemCount(GEM_TYPE.GEM_3A));
			Assert.Equal(42, Managers.Objects.ChestManager.GetNumberOfAllGems());
			Assert.Empty(Host.Errors);
		}

		/// <summary>At night the chest's bubble shows gems/capacity and its bar, refreshed on every change of the count,
		/// as is the GUI's gem bar; by day the bubble leaves and no longer listens.</summary>
		[Fact]
		public void AtNightEachChestsBubbleShowsGemsOverCapacityAndTheGemBarFollows()
		{
			UIProgressBar bar = null;
			Cave c = Cave.NewGame(delegate { bar = Cave.Bar<GemProgressBarScript>(); });
			ChestProgressScript bubble = Managers.Gui.chestProgresses.GetComponentInChildren<ChestProgressScript>();
			SpriteText text = bubble.GetComponentInChildren<SpriteText>();
			Assert.Equal("0/40", text.Text);
			Managers.Objects.ChestManager.AddGems(GEM_TYPE.GEM_1A, 10);
			Assert.Equal("10/40", text.Text);
			Assert.Equal(0.25f, bar.Value, 3);
			World.Run(1f);
			Assert.Equal(0.25f, bubble.GetComponentInChildren<UIProgressBar>().Value, 3);

			Managers.Player.Chest3Upgrade = true;
			Managers.Objects.ChestManager.RemoveGem(GEM_TYPE.GEM_1A);
			Assert.Equal("9/60", text.Text);
			Assert.Equal(0.15f, bar.Value, 3);

			c.StartDay();
			Assert.False(bubble.gameObject.active);
			Managers.Objects.ChestManager.AddGems(GEM_TYPE.GEM_1A, 1);
			Assert.Equal("9/60", text.Text);
			Assert.Empty(Host.Errors);
		}

		/// <summary>The first day with the nest's dragon hatched; its gem types 1A, 2A, 3A by level.</summary>
		private static GameObject Dragon(bool ai, System.Action<Cave> more = null)
		{
			Cave c = Cave.NewGame(delegate(Cave cave)
			{
				cave.Clock.dayTimes = new float[] { 600f };
				cave.DragonPrefab.GetComponent<HungerScript>().minHungerTime = 500;
				MakeGemScript maker = cave.DragonPrefab.GetComponent<MakeGemScript>();
				maker.useAI = ai;
				maker.gem2 = GEM_TYPE.GEM_2A;
				maker.gem3 = GEM_TYPE.GEM_3A;
				if (more != null)
				{
					more(cave);
				}
			});
			c.StartDay();
			return Cave.Hatch(Managers.Objects.DragonManager.GetAllNests()[0]);
		}

		private static GEM_TYPE[] Types()
		{
			return FloorGems().Select(g => g.type).OrderBy(t => t).ToArray();
		}

		/// <summary>Without the AI each gem of the dragon's level has its own timer (5 to 10 s), which waits while its
		/// last gem lies on the floor.</summary>
		[Fact]
		public void EachGemTimerWaitsForItsGemToBePickedUpAndLevelsAddGemTypes()
		{
			GameObject dragon = Dragon(false);
			World.Run(3f);
			GemScript gem = Assert.Single(FloorGems());
			World.Run(12f);
			Assert.Single(FloorGems());
			Hover(gem);
			World.Run(4.5f);
			Assert.Empty(FloorGems());
			World.Run(6.5f);
			Assert.Single(FloorGems());

			dragon.GetComponent<DragonLevelScript>().LevelUp();
			dragon.GetComponent<DragonLevelScript>().LevelUp();
			World.Run(12f);
			Assert.Equal(new[] { GEM_TYPE.GEM_1A, GEM_TYPE.GEM_2A, GEM_TYPE.GEM_3A }, Types());
			World.Run(12f);
			Assert.Equal(3, FloorGems().Length);
			Assert.Empty(Host.Errors);
		}

		/// <summary>After the first day's first gem the AI makes one every 7 to 13 s whether or not gems are picked up,
		/// of the types its level allows; a dragon sent to sleep while making one makes none.</summary>
		[Fact]
		public void TheAiMakesGemsOfItsLevelWithoutWaitingAndNoneOnceAsleep()
		{
			GameObject dragon = Dragon(true);
			World.Run(3f);
			Assert.Single(FloorGems());
			World.Run(13.5f);
			Assert.Equal(2, FloorGems().Length);
			dragon.GetComponent<DragonLevelScript>().LevelUp();
			World.Run(60f);
			Assert.Equal(new[] { GEM_TYPE.GEM_1A, GEM_TYPE.GEM_2A }, Types().Distinct().ToArray());

			MakeGemScript maker = dragon.GetComponent<MakeGemScript>();
			bool making = false;
			maker.GemBeingMade += delegate { making = true; };
			Assert.True(World.RunUntil(() => making, 14f));
			int count = FloorGems().Length;
			dragon.GetComponent<DragonCoordinator>().Sleep();
			World.Run(2f);
			Assert.Equal(count, FloorGems().Length);
			Assert.Empty(Host.Errors);
		}

		/// <summary>A gem due while a rubble pile is within the dragon's reach is held back, and made once the pile is
		/// gone.</summary>
		[Fact]
		public void AGemDueNearRubbleWaitsUntilTheRubbleIsGone()
		{
			Debris rubble = null;
			Dragon(false, delegate(Cave cave)
			{
				cave.DragonPrefab.GetComponent<DebrisProximityChecker>().radius = 100f;
				rubble = Creatures.Pile(Vector3.zero);
			});
			World.Run(10f);
			Assert.Empty(FloorGems());
			Object.Destroy(rubble.gameObject);
			World.Run(2.5f);
			Assert.Single(FloorGems());
			Assert.Empty(Host.Errors);
		}
	}
}
