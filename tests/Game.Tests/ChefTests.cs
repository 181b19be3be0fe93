using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The chef and the racks (ChefScript, ChefAnimator, FillRackButton, FoodProgressBarScript).</summary>
	public class ChefTests
	{
		/// <summary>A new game with the chef in the cave (after more), as the shop leaves him, cooking in 6, 5 or 4 s by his
		/// level; the day lasts long.</summary>
		private static ChefScript Chef(Action<Cave> more = null)
		{
			ChefScript chef = null;
			Cave.NewGame(delegate(Cave cave)
			{
				cave.Clock.dayTimes = new float[] { 600f };
				if (more != null)
				{
					more(cave);
				}
				GameObject go = (GameObject)UnityEngine.Object.Instantiate(cave.ManagersObject.GetComponent<PrefabManager>().chefPrefab);
				go.transform.parent = GameObject.Find("Cave").transform;
				chef = go.GetComponent<ChefScript>();
				chef.rechardeTimeLvl1 = 6f;
				chef.rechardeTimeLvl2 = 5f;
				chef.rechardeTimeLvl3 = 4f;
			});
			return chef;
		}

		private static FoodScript[] Ready(ChefScript chef)
		{
			return chef.GetComponentsInChildren<FoodScript>();
		}

		private static FoodScript[] OnTheFloor()
		{
			return Managers.Objects.SweepingFloor.GetComponentsInChildren<FoodScript>();
		}

		/// <summary>The chef sleeps by night; by day he cooks for his level's time, then waits with his food ready
		/// (particles on) until a click drops it onto the cave floor, and cooks again.</summary>
		[Fact]
		public void TheChefCooksByDayOnHisTimerAndAClickDropsHisFoodIntoTheCave()
		{
			ChefScript chef = Chef();
			Animation anim = chef.GetComponentInChildren<Animation>();
			Assert.Equal(Managers.Objects.Chef, chef);
			World.Run(10f);
			Assert.Empty(Ready(chef));
			Assert.True(anim.IsPlaying("sleeping"));
			Cave.Last.StartDay();
			Assert.True(anim.IsPlaying("cooking"));
			World.Run(4.5f);
			Assert.Empty(Ready(chef));
			World.Run(0.6f);
			Assert.Equal(3, Ready(chef).Length);
			Assert.True(chef.recharged);
			Assert.True(chef.GetComponentInChildren<ParticleEmitter>().emit);
			Assert.True(anim.IsPlaying("finishedCooking"));
			World.Run(10f);
			Assert.Equal(3, Ready(chef).Length);

			Host.Click(chef.gameObject);
			Assert.False(chef.recharged);
			Assert.False(chef.GetComponentInChildren<ParticleEmitter>().emit);
			World.Run(1f);
			Assert.Empty(Ready(chef));
			Assert.Equal(3, OnTheFloor().Length);
			Assert.True(Managers.Food.ContainsFood());
			World.Run(5.2f);
			Assert.Equal(3, Ready(chef).Length);
			Assert.Empty(Host.Errors);
		}

		/// <summary>Upgrades shorten the chef's time (a countdown already set keeps its length), add two portions each
		/// and change his material; by night he sleeps, keeps his food and ignores clicks.</summary>
		[Fact]
		public void UpgradesShortenTheTimeAndAddPortionsAndASleepingChefKeepsHisFood()
		{
			ChefScript chef = Chef(delegate(Cave cave) { cave.SaveData.chef2Upgrade = true; });
			Cave.Last.StartDay();
			Assert.Same(chef.chef2Material, chef.GetComponentInChildren<SkinnedMeshRenderer>().material);
			World.Run(3.5f);
			Assert.Empty(Ready(chef));
			World.Run(0.6f);
			Assert.Equal(5, Ready(chef).Length);
			Managers.Player.Chef3Upgrade = true;
			Assert.Same(chef.chef3Material, chef.GetComponentInChildren<SkinnedMeshRenderer>().material);
			Host.Click(chef.gameObject);
			World.Run(4.5f);
			Assert.Empty(Ready(chef));
			World.Run(0.6f);
			Assert.Equal(7, Ready(chef).Length);

			Cave.Last.Game.StartNight();
			World.Run(1f);
			Host.Click(chef.gameObject);
			World.Run(10f);
			Assert.Equal(7, Ready(chef).Length);
			Assert.True(chef.recharged);
			Cave.Last.StartDay();
			Host.Click(chef.gameObject);
			World.Run(1f);
			Assert.Equal(7, OnTheFloor().Length);
			Assert.Empty(Host.Errors);
		}

		private static string BigInfoText()
		{
			return PoolManager.Pools["Texts"].GetComponentsInChildren<SpriteText>().Last().Text;
		}

		private static string IconText(string prefab)
		{
			return PoolManager.Pools["Misc"].transform.Find(prefab + "(Clone)/Text").GetComponent<SpriteText>().Text;
		}

		/// <summary>At night a rack with room has its fill bubble: a click buys what the rack lacks as far as the money
		/// goes (whole portions), says "notEnoughMoney" when none is affordable and "alreadyFull" when none is lacking,
		/// and the bubble leaves once the rack is full.</summary>
		[Fact]
		public void TheFillBubbleBuysWhatTheRackLacksAsFarAsTheMoneyGoesThenLeaves()
		{
			UIProgressBar bar = null;
			Cave c = Cave.NewGame(delegate { bar = Cave.Bar<FoodProgressBarScript>(); });
			c.StartDay();
			FoodRack rack = Managers.Objects.Racks.GetComponentInChildren<FoodRack>();
			for (int i = 0; i < 4; i++)
			{
				rack.GetFood();
			}
			Assert.Equal(2f / 6f, bar.Value, 3);
			Managers.Player.Money = 5;
			c.Game.StartNight();
			World.Run(0.5f);
			FillRackButton bubble = Managers.Gui.fillRacks.GetComponentInChildren<FillRackButton>();
			Assert.Same(rack, bubble.rackToFill);

			EZHost.Click(bubble.GetComponent<UIButton>());
			Assert.Equal(4, rack.FoodCount);
			Assert.Equal(1, Managers.Player.Money);
			Assert.Equal("-4", IconText("GoldInfoIcon"));
			World.Run(0.5f);
			Assert.Equal("+2", IconText("FoodInfoIcon"));
			Assert.True(bubble.gameObject.active);
			Assert.Equal(4f / 6f, bar.Value, 3);

			EZHost.Click(bubble.GetComponent<UIButton>());
			Assert.Equal(4, rack.FoodCount);
			Assert.Equal(1, Managers.Player.Money);
			Assert.Equal("Not enough money!", BigInfoText());
			Assert.True(Managers.Audio.Deny.isPlaying);
			Assert.NotNull(PoolManager.Pools["Particles"].transform.Find("GUIMarker(Clone)"));

			Managers.Player.Money = 100;
			EZHost.Click(bubble.GetComponent<UIButton>());
			Assert.Equal(6, rack.FoodCount);
			Assert.Equal(96, Managers.Player.Money);
			Assert.Equal(1f, bar.Value, 3);
			EZHost.Click(bubble.GetComponent<UIButton>());
			Assert.Equal("Already full!", BigInfoText());
			Assert.Equal(96, Managers.Player.Money);
			World.Run(0.5f);
			Assert.False(bubble.gameObject.active);
			Assert.Empty(Host.Errors);
		}
	}
}
