using System;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>Feeding dragons (DragonCoordinator, HungerScript, FoodRack, FoodManager, FoodHunter,
	/// FoodScript, DragonLevelScript, DragonWalkScript).</summary>
	public class DragonFeedingTests
	{
		/// <summary>The first day of a new game with the nest's dragon hatched: it gets hungry 2 s after each meal and
		/// starves 8 s into its hunger (auto-fed at 3 s); two portions make it level 2.</summary>
		private static GameObject Dragon(Action<Cave> more = null)
		{
			Cave c = Cave.NewGame(delegate(Cave cave)
			{
				cave.Clock.dayTimes = new float[] { 600f };
				HungerScript hunger = cave.DragonPrefab.GetComponent<HungerScript>();
				hunger.minHungerTime = 2;
				hunger.maxHungerTime = 3;
				hunger.timeBeforeDeathFromHunger = 8;
				cave.DragonPrefab.GetComponent<DragonLevelScript>().foodToEatForLvl2First = 2;
				if (more != null)
				{
					more(cave);
				}
			});
			c.StartDay();
			return Cave.Hatch(Managers.Objects.DragonManager.GetAllNests()[0]);
		}

		private static FoodRack Rack()
		{
			return Managers.Objects.Racks.GetComponentInChildren<FoodRack>();
		}

		private static bool Hungry(GameObject dragon)
		{
			return World.RunUntil(() => dragon.GetComponent<HungerScript>().IsHungry, 15f);
		}

		private static Transform Bubble(GameObject dragon)
		{
			return dragon.transform.Find("BubblePoint/FoodIcon(Clone)");
		}

		/// <summary>A hungry dragon shows its bubble; a click throws a portion from the rack, the dragon runs to it and
		/// eats; two portions make it level 2; left unfed it is auto-fed once (a night's budget), then starves, is
		/// unregistered and removed.</summary>
		[Fact]
		public void AClickThrowsAPortionTheDragonEatsItLevelsUpIsAutoFedOnceAndStarvesAtLast()
		{
			GameObject dragon = Dragon();
			HungerScript hunger = dragon.GetComponent<HungerScript>();
			FoodRack rack = Rack();
			GameObject unregistered = null;
			Managers.Objects.DragonManager.DragonUnregistered += delegate(GameObject d) { unregistered = d; };

			for (int portion = 1; portion <= 2; portion++)
			{
				Assert.True(Hungry(dragon));
				Assert.NotNull(Bubble(dragon));
				Host.Click(dragon);
				Assert.Equal(6 - portion, rack.FoodCount);
				World.Run(0.4f);
				FoodScript food = Managers.Objects.SweepingFloor.GetComponentInChildren<FoodScript>();
				Assert.NotNull(food);
				Assert.True(World.RunUntil(() => !hunger.IsHungry, 5f));
				Assert.True(Vector3.Distance(dragon.transform.position, food.transform.position) <= 0.5f);
				Assert.Null(Bubble(dragon));
				World.Run(1.1f);
				Assert.Null(Managers.Objects.SweepingFloor.GetComponentInChildren<FoodScript>());
			}
			World.Run(0.5f);
			Assert.Equal(DragonLevelScript.DRAGON_LEVEL.LEVEL_2, dragon.GetComponent<DragonLevelScript>().level);
			Assert.Equal(1.3f, dragon.transform.Find("view").localScale.x, 2);

			Assert.True(Hungry(dragon));
			World.Run(3.1f);
			Assert.Equal(3, rack.FoodCount);
			Assert.True(World.RunUntil(() => !hunger.IsHungry, 5f));

			Assert.True(Hungry(dragon));
			World.Run(7.9f);
			Assert.Null(unregistered);
			Assert.Equal(3, rack.FoodCount);
			World.Run(0.2f);
			Assert.Same(dragon, unregistered);
			Assert.Empty(Managers.Objects.DragonManager.GetAllDragons());
			World.Run(4f);
			Assert.True(dragon == null);
			Assert.Empty(Host.Errors);
		}

		/// <summary>The small info text the game spawned last (a pooled "Texts" instance).</summary>
		private static string InfoText()
		{
			return PoolManager.Pools["Texts"].GetComponentInChildren<SpriteText>().Text;
		}

		/// <summary>With the racks empty a click shows "noMoreFood" from the language file and shrinks the dragon's
		/// collider; the bubble starts its warning 15 s into the hunger, no auto-feed comes, and at 20 s it dies.</summary>
		[Fact]
		public void WithEmptyRacksAClickSaysNoMoreFoodTheBubbleWarnsNoAutoFeedComesAndTheDragonStarves()
		{
			GameObject dragon = Dragon(delegate(Cave cave) { cave.DragonPrefab.GetComponent<HungerScript>().timeBeforeDeathFromHunger = 20; });
			FoodRack rack = Rack();
			while (!rack.IsEmpty())
			{
				rack.GetFood();
			}
			Assert.True(Hungry(dragon));
			Host.Click(rack.gameObject);
			Assert.Equal(3f, dragon.GetComponent<BoxCollider>().size.x);
			Host.Click(dragon);
			Assert.Equal("No more food!", InfoText());
			Assert.Equal(0.01f, dragon.GetComponent<BoxCollider>().size.x);

			Animation bubble = Bubble(dragon).animation;
			World.Run(14.8f);
			Assert.False(bubble.IsPlaying("hungerBubble"));
			World.Run(0.4f);
			Assert.True(bubble.IsPlaying("hungerBubble"));
			Assert.True(dragon.GetComponent<HungerScript>().IsHungry);
			World.Run(5f);
			Assert.Empty(Managers.Objects.DragonManager.GetAllDragons());
			Assert.Empty(Host.Errors);
		}

		/// <summary>Clicks on a dragon that isn't hungry throw nothing; a click on the rack feeds the hungry dragon; while
		/// its portion is on the way neither clicks throw another.</summary>
		[Fact]
		public void OnlyAHungryDragonTakesFoodOnePortionAtATimeAndARackClickFeedsIt()
		{
			GameObject dragon = Dragon();
			FoodRack rack = Rack();
			Host.Click(dragon);
			Host.Click(rack.gameObject);
			Assert.Equal(6, rack.FoodCount);
			Assert.Equal(0.01f, dragon.GetComponent<BoxCollider>().size.x);

			Assert.True(Hungry(dragon));
			Host.Click(rack.gameObject);
			Assert.Equal(5, rack.FoodCount);
			Assert.True(dragon.GetComponent<DragonCoordinator>().FoodSent);
			Host.Click(dragon);
			Host.Click(rack.gameObject);
			Assert.Equal(5, rack.FoodCount);
			Assert.True(World.RunUntil(() => !dragon.GetComponent<HungerScript>().IsHungry, 5f));
			Assert.Empty(Host.Errors);
		}

		/// <summary>Nightfall takes a hungry dragon's bubble, sends it to sleep in its nest (its Zzz bubble) where it
		/// neither starves nor takes food; the morning wakes it and its hunger comes again.</summary>
		[Fact]
		public void AtNightAHungryDragonDropsItsBubbleSleepsInItsNestAndNeitherStarvesNorEats()
		{
			GameObject dragon = Dragon();
			Cave c = Cave.Last;
			NestScript nest = Managers.Objects.DragonManager.GetAllNests()[0];
			Assert.True(Hungry(dragon));
			c.Game.StartNight();
			World.Run(5f);
			Assert.Null(Bubble(dragon));
			Assert.NotNull(dragon.transform.Find("BubblePoint/ZzzIcon(Clone)"));
			Assert.True(dragon.GetComponent<DragonCoordinator>().Sleeping);
			Assert.Equal(nest.NestPoint.position, dragon.transform.position);
			Host.Click(dragon);
			World.Run(30f);
			Assert.Single(Managers.Objects.DragonManager.GetAllDragons());
			Assert.Equal(6, Rack().FoodCount);

			c.StartDay();
			World.Run(1f);
			Assert.Null(dragon.transform.Find("BubblePoint/ZzzIcon(Clone)"));
			Assert.False(dragon.GetComponent<DragonCoordinator>().Sleeping);
			Assert.True(Hungry(dragon));
			Assert.Empty(Host.Errors);
		}

		/// <summary>The first dragon of its order to reach a level needs the "First" portions, later ones the "Others";
		/// each level has its size and material, and level 3 is the last.</summary>
		[Fact]
		public void LaterDragonsOfAnOrderLevelUpSoonerAndLevelThreeIsTheLast()
		{
			GameObject first = Dragon(delegate(Cave cave)
			{
				cave.DragonPrefab.GetComponent<DragonLevelScript>().foodToEatForLvl2First = 4;
				cave.DragonPrefab.GetComponent<DragonLevelScript>().foodToEatForLvl3First = 3;
			});
			DragonLevelScript level = first.GetComponent<DragonLevelScript>();
			DragonLevelScript second = ((GameObject)UnityEngine.Object.Instantiate(Cave.Last.DragonPrefab)).GetComponent<DragonLevelScript>();
			World.Run(0.1f);
			Assert.Same(level.babyMaterial, first.GetComponentInChildren<SkinnedMeshRenderer>().material);

			Feed(level, 3);
			Assert.Equal(DragonLevelScript.DRAGON_LEVEL.LEVEL_1, level.level);
			Feed(level, 1);
			Assert.Equal(DragonLevelScript.DRAGON_LEVEL.LEVEL_2, level.level);
			Assert.Same(level.normalMaterial, first.GetComponentInChildren<SkinnedMeshRenderer>().material);
			Feed(second, 2);
			Assert.Equal(DragonLevelScript.DRAGON_LEVEL.LEVEL_1, second.level);
			Feed(second, 1);
			Assert.Equal(DragonLevelScript.DRAGON_LEVEL.LEVEL_2, second.level);

			Feed(level, 3);
			Assert.Equal(DragonLevelScript.DRAGON_LEVEL.LEVEL_3, level.level);
			Assert.Same(level.adultMaterial, first.GetComponentInChildren<SkinnedMeshRenderer>().material);
			Assert.Equal(3, level.savingLevelInt);
			Feed(level, 1);
			Assert.Equal(0, level.foodEaten);
			World.Run(1f);
			Assert.Equal(1.69f, first.transform.Find("view").localScale.x, 2);
			Assert.Empty(Host.Errors);
		}

		private static void Feed(DragonLevelScript level, int portions)
		{
			for (int i = 0; i < portions; i++)
			{
				level.FoodEaten();
			}
		}

		/// <summary>Two hungry dragons, two portions: each eats one (a dragon whose portion is eaten turns to the
		/// other); a portion that vanishes with no other left makes the dragon clickable for a new throw.</summary>
		[Fact]
		public void TwoDragonsShareTwoPortionsAndALostPortionCanBeThrownAgain()
		{
			GameObject one = Dragon(delegate(Cave cave)
			{
				GameObject nest = (GameObject)UnityEngine.Object.Instantiate(cave.NestPrefab);
				nest.transform.position = new Vector3(6, 0, -4);
			});
			GameObject two = Cave.Hatch(Managers.Objects.DragonManager.GetAllNests()[1]);
			Assert.Equal(2, Managers.Objects.DragonManager.GetAllDragons().Count);
			Assert.True(World.RunUntil(() => one.GetComponent<HungerScript>().IsHungry && two.GetComponent<HungerScript>().IsHungry, 20f));
			Host.Click(one);
			Host.Click(two);
			Assert.True(World.RunUntil(() => !one.GetComponent<HungerScript>().IsHungry && !two.GetComponent<HungerScript>().IsHungry, 8f));
			World.Run(1.1f);
			Assert.Equal(4, Rack().FoodCount);
			Assert.False(Managers.Food.ContainsFood());

			Assert.True(Hungry(one));
			Host.Click(one);
			World.Run(0.4f);
			Assert.True(Managers.Food.ContainsFood());
			Managers.Food.Clear();
			Assert.False(one.GetComponent<DragonCoordinator>().FoodSent);
			Assert.Equal(3f, one.GetComponent<BoxCollider>().size.x);
			Host.Click(one);
			Assert.Equal(2, Rack().FoodCount);
			Assert.True(World.RunUntil(() => !one.GetComponent<HungerScript>().IsHungry, 5f));
			Assert.Empty(Host.Errors);
		}

		/// <summary>With the food upgrade the racks hold the better food, whose nutritiousness stretches the time to the
		/// next hunger (3 s times 3); no gem is due to pause the hunger meanwhile.</summary>
		[Fact]
		public void BetterFoodKeepsADragonFullLonger()
		{
			GameObject dragon = Dragon(delegate(Cave cave)
			{
				cave.SaveData.food2Upgrade = true;
				cave.ManagersObject.GetComponent<PrefabManager>().foodPrefabLvl2.GetComponent<FoodScript>().nutritiousness = 3f;
				cave.DragonPrefab.GetComponent<HungerScript>().minHungerTime = 3;
				cave.DragonPrefab.GetComponent<HungerScript>().maxHungerTime = 4;
				cave.DragonPrefab.GetComponent<MakeGemScript>().anyGemTimeMin = 100;
				cave.DragonPrefab.GetComponent<MakeGemScript>().anyGemTimeMax = 100;
			});
			HungerScript hunger = dragon.GetComponent<HungerScript>();
			Assert.Equal("FoodLvl2(Clone)", Rack().GetComponentInChildren<FoodScript>().name);
			Assert.True(Hungry(dragon));
			Host.Click(dragon);
			Assert.True(World.RunUntil(() => !hunger.IsHungry, 5f));
			World.Run(8.8f);
			Assert.False(hunger.IsHungry);
			World.Run(0.4f);
			Assert.True(hunger.IsHungry);
			Assert.Empty(Host.Errors);
		}
	}
}
