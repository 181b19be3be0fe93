using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>Achievements (AchievementManager and what earns them: the nights, the worm, the voodoo
	/// doll).</summary>
	public class AchievementTests
	{
		/// <summary>Counts how often the manager raises the event of that name.</summary>
		private static Func<int> Count(AchievementManager manager, string name)
		{
			int count = 0;
			typeof(AchievementManager).GetEvent(name).AddEventHandler(manager, new AchievementManager.AchievementEarnedHandler(delegate { count++; }));
			return () => count;
		}

		/// <summary>Each night without a dragon's death counts; crossing the threshold earns it once, and a dragon
		/// starving starts the count again without its earning it twice. The per-night counters start again each night,
		/// but earn once.</summary>
		[Fact]
		public void NightsWithoutADragonDeathEarnTheirAchievementOnce()
		{
			Cave c = Cave.NewGame(delegate(Cave cave)
			{
				GameObject.Find("AchievementManager").GetComponent<AchievementManager>().noDragonDeathInDaysAchievement = 2;
				HungerScript hunger = cave.DragonPrefab.GetComponent<HungerScript>();
				hunger.minHungerTime = hunger.maxHungerTime = 1;
				hunger.timeBeforeDeathFromHunger = 2;
			});
			AchievementManager achievements = Managers.Objects.Achievements;
			Func<int> earned = Count(achievements, "AchievementNoDragonDeathInDaysEarned");
			Func<int> gems = Count(achievements, "AchievementGemsUsedInNightEarned");
			Assert.Equal(0, achievements.NoDragonDeathInDays);
			achievements.GemsUsedInNight = 40;
			achievements.MoneyEarnedInNight = 40;

			c.DayAndNight();
			Assert.Equal(0, achievements.GemsUsedInNight + achievements.MoneyEarnedInNight);
			Assert.Equal(0, earned());
			c.DayAndNight();
			Assert.Equal(2, achievements.NoDragonDeathInDays);
			Assert.Equal(1, earned());
			Assert.True(achievements.AchievementNoDragonDeathAlreadyEarned);

			c.StartDay();
			FoodRack rack = Managers.Objects.Racks.GetComponentInChildren<FoodRack>();
			while (!rack.IsEmpty())
			{
				rack.GetFood();
			}
			Cave.Hatch(Managers.Objects.DragonManager.GetAllNests()[0]);
			Assert.True(World.RunUntil(() => achievements.NoDragonDeathInDays == -1, 10f));
			rack.FillRackFull();
			EZHost.Click(c.StartNightButton.GetComponent<UIButton>());
			World.Run(0.1f);
			c.DayAndNight();
			c.DayAndNight();
			achievements.GemsUsedInNight = 40;
			Assert.Equal(2, achievements.NoDragonDeathInDays);
			Assert.Equal(1, earned());
			Assert.Equal(1, gems());
			Assert.Empty(Host.Errors);
		}

		/// <summary>A counter earns its achievement when it rises to its threshold or past it, never when it falls or
		/// rises beyond; the per-game counters earn again after climbing back, the per-night and once-only ones (with
		/// their flag) don't until Clear, which resets everything silently. A flag earns on false to true.</summary>
		[Fact]
		public void CountersEarnOnCrossingUpwardAndFlaggedOnesOnlyOnce()
		{
			World.Fresh();
			AchievementManager a = null;
			Host.LoadScene(() => a = new GameObject("AchievementManager").AddComponent<AchievementManager>());
			string[] perGame = { "GemsCollected", "MoneyEarned", "JewelsForged", "TrollKills", "DebrisRemoved" };
			string[] flagged = { "GemsUsedInNight", "MoneyEarnedInNight", "NoDragonDeathInDays", "CavePopulation", "HeroesChainedInRow" };
			foreach (string counter in perGame.Concat(flagged))
			{
				PropertyInfo value = typeof(AchievementManager).GetProperty(counter);
				Func<int> earned = Count(a, "Achievement" + counter + "Earned");
				string field = (char.ToLower(counter[0]) + counter.Substring(1)).Replace("gemsCollected", "gemCollected") + "Achievement";
				int threshold = (int)typeof(AchievementManager).GetField(field).GetValue(a);
				value.SetValue(a, threshold - 1);
				Assert.Equal(0, earned());
				value.SetValue(a, threshold + 5);
				value.SetValue(a, threshold + 6);
				value.SetValue(a, 0);
				Assert.Equal(1, earned());
				value.SetValue(a, threshold);
				Assert.Equal(Array.IndexOf(perGame, counter) >= 0 ? 2 : 1, earned());
				a.Clear();
				value.SetValue(a, threshold);
				Assert.Equal(Array.IndexOf(perGame, counter) >= 0 ? 3 : 2, earned());
			}
			a.Clear();
			Assert.Equal(-1, a.NoDragonDeathInDays);

			foreach (string flag in new[] { "WormFound", "VoodooDoll", "GameCompleted", "BonusLevelCompleted", "JeweleryPlaceUnlockedAchievement", "Mode1UnlockedAchievement", "Mode2UnlockedAchievement" })
			{
				PropertyInfo value = typeof(AchievementManager).GetProperty(flag);
				Func<int> earned = Count(a, "Achievement" + flag.Replace("Achievement", "") + "Earned");
				value.SetValue(a, true);
				value.SetValue(a, true);
				Assert.Equal(1, earned());
				value.SetValue(a, false);
				value.SetValue(a, true);
				Assert.Equal(2, earned());
			}
			Assert.Empty(Host.Errors);
		}

		/// <summary>Every 30 s the worm runs across; a click while it runs makes it wave once (the run paused meanwhile)
		/// and earns the worm's achievement.</summary>
		[Fact]
		public void TheWormWavesOnceARunWhenClickedAndEarnsItsAchievement()
		{
			World.Fresh();
			AchievementManager achievements = null;
			Worm worm = null;
			Host.LoadScene(delegate
			{
				achievements = new GameObject("AchievementManager").AddComponent<AchievementManager>();
				GameObject go = new GameObject("Worm");
				go.AddComponent<BoxCollider>();
				go.AddComponent<PackedSprite>().animations = new[] { new UVAnimation("run", 4, 8f, -1), new UVAnimation("wave", 4, 8f, -1) };
				go.AddComponent<AudioSource>();
				go.AddComponent<ManualTrigger>();
				go.AddComponent<WormFoundAction>();
				worm = go.AddComponent<Worm>();
				worm.waveClip = new AudioClip("wave", 1f);
				worm.endPosition = new Vector3(20f, 0f, 0f);
				UIButton button = go.AddComponent<UIButton>();
				button.scriptWithMethodToInvoke = worm;
				button.methodToInvoke = "OnClick";
			});
			Func<int> earned = Count(achievements, "AchievementWormFoundEarned");
			World.Run(31f);
			float x = worm.transform.localPosition.x;
			Assert.InRange(x, 0.01f, 19f);

			EZHost.Click(worm.gameObject);
			World.Run(0.5f);
			Assert.Equal("wave", worm.GetComponent<PackedSprite>().GetCurAnim().name);
			Assert.Equal("wave", worm.audio.clip.name);
			Assert.True(worm.audio.isPlaying);
			Assert.Equal(x, worm.transform.localPosition.x, 3);
			Assert.True(achievements.WormFound);
			World.Run(0.5f);
			Assert.Equal("run", worm.GetComponent<PackedSprite>().GetCurAnim().name);
			EZHost.Click(worm.gameObject);
			World.Run(0.1f);
			Assert.Equal("run", worm.GetComponent<PackedSprite>().GetCurAnim().name);
			World.Run(3f);
			Assert.Equal(20f, worm.transform.localPosition.x, 3);
			Assert.Equal(1, earned());
			Assert.Empty(Host.Errors);
		}

		/// <summary>Each visit to the jewellery hangs a new voodoo doll there, pushed at the start; the cursor over it
		/// pushes it away harder and harder, and when its joint breaks it earns the doll's achievement.</summary>
		[Fact]
		public void TheVoodooDollPushedOffItsJointEarnsItsAchievement()
		{
			Cave.NewGame(delegate(Cave c)
			{
				GameObject doll = Host.NewPrefab("VoodooDoll");
				doll.transform.localPosition = new Vector3(3f, 2f, 0f);
				doll.AddComponent<BoxCollider>();
				doll.AddComponent<Rigidbody>();
				doll.AddComponent<Voodoo>();
				doll.AddComponent<OnJointBreakTrigger>();
				doll.AddComponent<VoodooDollCutLooseAction>();
				c.ManagersObject.GetComponent<PrefabManager>().voodooDollPrefab = doll;
			});
			CaveJewelerySwapManager swap = Managers.Objects.CaveJewelerySwapManager;
			swap.SwapToJewelery();
			swap.SwapToCave();
			swap.SwapToJewelery();
			World.Run(0.1f);
			GameObject voodoo = Assert.Single(Managers.Objects.Jewelery.GetComponentsInChildren<Voodoo>()).gameObject;
			Assert.Equal(new Vector3(3f, 2f, 0f), voodoo.transform.localPosition);
			Assert.Equal(100f, voodoo.rigidbody.velocity.x);
			CursorManager.Instance.cursorHandler.transform.position = voodoo.transform.position + Vector3.right;
			for (int i = 0; i < 3; i++)
			{
				voodoo.SendMessage("OnMouseOver");
			}
			Assert.Equal(100f - 15.015f, voodoo.rigidbody.velocity.x, 3);
			Assert.False(Managers.Objects.Achievements.VoodooDoll);

			voodoo.SendMessage("OnJointBreak", 40f);
			Assert.True(Managers.Objects.Achievements.VoodooDoll);
			Assert.Empty(Host.Errors);
		}
	}
}
