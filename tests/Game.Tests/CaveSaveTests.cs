/*
 * Saves a chapter's game and loads it back, then checks that the cave and its objects return as
 * they were. Play starts a fresh world, makes Ann the active profile before Cave1 loads so the
 * saves and loads that follow use it, and gives the scene two seconds to settle. Reload does the
 * same for chapter 1. Each test changes the game, calls SaveGameChapter(1), reloads, asserts the
 * restored state, and ends by requiring that Host.Errors is empty.
 */
using System;
using UnityEngine;
using Xunit;
using M = MainMenuExample.MainMenuScene;

namespace Game.Tests
{
	/// <summary>A cave restored from its chapter's save, and a chapter saved, left and loaded again.</summary>
	public class CaveSaveTests
	{
		/// <summary>A new game in the scene "Cave1", played by the active profile Ann.</summary>
		private static Cave Play(Action<Cave> more = null)
		{
			World.Fresh();
			SaveGameMaster.CreateProfile("Ann");
			SaveGameMaster.SetActiveProfile("Ann");
			// When more is given, it changes the cave while the scene is built, as callers do to
			// set mana or add prefabs.
			Cave.Register("Cave1", true, more);
			Application.LoadLevel("Cave1");
			// Cave.Last is read only after this run, once the loaded scene has settled.
			World.Run(2f);
			return Cave.Last;
		}

		/// <summary>Loads chapter 1 of the active profile and lets it settle.</summary>
		private static Cave Reload()
		{
			GameUtils.LoadGameChapter(1);
			World.Run(2f);
			return Cave.Last;
		}

		[Fact]
		public void ARestoredGameBringsBackTheCaveAsSaved()
		{
			// The setup gives 3 mana; with the AddMana call below, the restored mana tree is
			// expected to hold 4.
			Cave c = Play(cave => cave.ManagersObject.GetComponent<PlayerManager>().mana = 3);
			c.StartDay();
			NestScript nest = Managers.Objects.DragonManager.GetAllNests()[0];
			GameObject dragon = Cave.Hatch(nest);
			Vector3 dragonAt = dragon.transform.position;
			// One portion taken from the rack, so the restored rack must show 5, both in its count
			// and in its FoodScript children.
			Managers.Objects.Racks.GetComponentInChildren<FoodRack>().GetFood();
			Managers.Objects.ChestManager.AddGems(GEM_TYPE.GEM_1A, 12);
			Managers.Player.Money = 77;
			Managers.Mana.AddMana();
			// Only the changes made before this call are part of the save.
			GameUtils.SaveGameChapter(1);

			Cave r = Reload();

			// A different Cave proves the reload built the scene anew instead of keeping the old
			// one.
			Assert.NotSame(c, r);
			Assert.True(r.Saves.RestoredGame);
			GameObject restored = Assert.Single(Managers.Objects.DragonManager.GetAllDragons());
			Assert.Equal(dragonAt, restored.transform.position);
			NestScript restoredNest = Assert.Single(Managers.Objects.DragonManager.GetAllNests());
			// The link between nest and dragon must come back both ways, with no egg left in the
			// nest after hatching.
			Assert.Same(restored, restoredNest.Dragon);
			Assert.Same(restoredNest.gameObject, restored.GetComponent<SleepScript>().Nest);
			Assert.Null(restoredNest.Egg);
			FoodRack rack = Managers.Objects.Racks.GetComponentInChildren<FoodRack>();
			Assert.Equal(5, rack.FoodCount);
			Assert.Equal(5, rack.GetComponentsInChildren<FoodScript>().Length);
			Assert.Equal(12, Managers.Objects.ChestManager.GetOverallCollectedGemCount());
			Assert.Equal(77, Managers.Player.Money);
			Assert.Equal(4, Managers.Mana.GetAllManaTrees()[0].ManaCount);
			// The restored game is expected at night, with the day counter still at 0.
			Assert.Equal(0, r.DayCounter.Day);
			Assert.True(r.Game.IsNight);
			// Swapping the chests to jewelry must not change the count of 12 restored gems.
			Managers.Objects.CaveJewelerySwapManager.SwapToJewelery();
			Assert.Equal(12, Managers.Objects.ChestManager.GetOverallCollectedGemCount());
			Assert.Empty(Host.Errors);
		}

		/// <summary>
		/// Returns the first loaded object of type T, or null when there is none.
		/// </summary>
		private static T Find<T>() where T : Component
		{
			return (T)UnityEngine.Object.FindObjectOfType(typeof(T));
		}

		/// <summary>The cave with two money quests, a chef's prefab and two debris piles placed by spawners in a scaled
		/// parent (the spawners, and so the piles, keep the size one).</summary>
		private static void QuestsChefAndDebris(Cave cave)
		{
			QuestManager quests = Find<QuestManager>();
			// Two quests, one needing 0 days for expert and one needing 1, so the second becomes
			// current once the first is resolved.
			quests.quests = new AbstractQuest[] { Quest(quests, 0), Quest(quests, 1) };
			// The quest displayer's part: it listens to the progress.
			quests.QuestProgressChanged += delegate { };
			GameObject chef = Host.NewPrefab("Chef");
			chef.AddComponent<BoxCollider>();
			chef.AddComponent<ManualTrigger>();
			chef.AddComponent<ChefScript>();
			chef.AddComponent<GameDataSaver>();
			Cave.Clips(Cave.Child(chef.transform, "model"), 1f, "cooking", "finishedCooking", "sleeping", "wakeUp");
			for (int i = 1; i <= 7; i++)
			{
				Cave.Child(chef.transform, "FoodPosition" + i);
			}
			// The test instantiates its chef from this prefab, so the reload can rebuild him from
			// the same one.
			cave.ManagersObject.GetComponent<PrefabManager>().chefPrefab = chef;

			GameObject debris = Host.NewPrefab("Debris");
			debris.AddComponent<Debris>().progressBarPrefab = Host.NewPrefab("Progress");
			debris.GetComponent<Debris>().progressBarPrefab.AddComponent<UIProgressBar>();
			debris.AddComponent<GameDataSaver>();
			GameObject model = Cave.Child(Cave.Child(debris.transform, "view").transform, "model");
			model.AddComponent<BoxCollider>();
			model.AddComponent<ModelHoverScript>();
			Transform piles = GameObject.Find("Cave/@debrises").transform;
			// The parent is scaled by 2 while the piles must stay at size one, which the test
			// checks through lossyScale.
			piles.localScale = new Vector3(2, 2, 2);
			for (int i = 1; i <= 2; i++)
			{
				DebrisPrefabSpawner spawner = Cave.Child(piles, "Spawner" + i).AddComponent<DebrisPrefabSpawner>();
				spawner.prefab = debris;
				spawner.prefabName = "Debris" + i;
				spawner.timeToRemove = 10f;
			}
			// Matches the spawners' timeToRemove of 10 s.
			Find<DebrisManager>().debrisTimes = new float[] { 10f };
		}

		private static AbstractQuest Quest(QuestManager quests, int daysForExpert)
		{
			MakeMoneyQuest quest = Cave.Child(quests.transform, "Quest" + daysForExpert).AddComponent<MakeMoneyQuest>();
			quest.daysForExpert = daysForExpert;
			// Resolved quests stay in place, so the quest index can advance to 1.
			quest.removeAtComplete = false;
			return quest;
		}

		[Fact]
		public void TheQuestTheChefTheDebrisAndTheExpertStarComeBackToo()
		{
			Cave c = Play(QuestsChefAndDebris);
			QuestManager quests = Managers.Objects.QuestManager;
			quests.StartNextQuest();
			quests.ResolveQuest();
			GameObject chef = (GameObject)UnityEngine.Object.Instantiate(Managers.Prefabs.chefPrefab);
			chef.transform.parent = Managers.Objects.Cave.transform;
			chef.transform.localPosition = new Vector3(3, 0, -5);
			World.Run(0.1f);
			c.StartDay();
			Debris[] piles = Managers.Objects.Debrises.GetComponentsInChildren<Debris>();
			Assert.Equal(Vector3.one, piles[0].transform.lossyScale);
			// The first pile is worked past its 10 s, so it is gone before the save and only
			// Debris2 comes back.
			piles[0].WorkStarted(1f);
			World.Run(11f);
			EZHost.Click(c.StartNightButton.GetComponent<UIButton>());
			World.Run(1f);
			c.StartDay();
			Assert.True(Find<ExpertStarsManager>().silverExpertLabel.active);
			// The second pile gets 4 s of work before the save. After the reload it is still there
			// 5.5 s later (9.5 s in all) and gone after 6.5 s (10.5 s), which shows its progress
			// was restored.
			piles[1].WorkStarted(1f);
			World.Run(4f);
			// The cap is read before saving so that it can be compared after the reload.
			int cap = Managers.Player.CavePopulationCap;
			GameUtils.SaveGameChapter(1);

			c = Reload();

			Assert.True(c.Saves.RestoredGame);
			Assert.Equal(1, c.DayCounter.Day);
			Assert.Equal(1, Managers.Objects.QuestManager.ActualQuestIndex);
			Assert.Equal(new Vector3(3, 0, -5), Managers.Objects.Chef.transform.localPosition);
			Assert.Same(Managers.Objects.Cave.transform, Managers.Objects.Chef.transform.parent);
			Assert.True(Find<ExpertStarsManager>().silverExpertLabel.active);
			Assert.False(Find<ExpertStarsManager>().goldExpertLabel.active);
			Assert.Equal(cap, Managers.Player.CavePopulationCap);
			Debris pile = Assert.Single(Managers.Objects.Debrises.GetComponentsInChildren<Debris>());
			Assert.Equal("Debris2", pile.name);
			c.StartDay();
			pile.WorkStarted(1f);
			World.Run(5.5f);
			Assert.True(pile.gameObject.active);
			World.Run(1f);
			Assert.False(pile.gameObject.active);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void TheEscapeMenusMainMenuButtonSavesAndTheChapterLoadsAgainFromTheMenu()
		{
			// Assigned inside the setup delegate so the test can click the button later.
			UIButton mainMenu = null;
			Cave c = Play(delegate(Cave cave)
			{
				GameObject go = Cave.Child(cave.EscapeMenu.transform, "MainMenuButton");
				go.AddComponent<BoxCollider>();
				mainMenu = go.AddComponent<UIButton>();
				mainMenu.scriptWithMethodToInvoke = go.AddComponent<mmScript>();
				mainMenu.methodToInvoke = "OnClick";
			});
			// Registered so the button's request for MainMenu can be served.
			Host.RegisterScene("MainMenu", M.Build);
			c.StartDay();
			Cave.Hatch(Managers.Objects.DragonManager.GetAllNests()[0]);
			Managers.Player.Money = 55;
			Managers.Player.Essences = 7;
			EZHost.Click(c.StartNightButton.GetComponent<UIButton>());
			World.Run(1f);

			EZHost.Click(mainMenu);
			World.Run(1f);
			// The only level requests are the cave and then the menu, and no CaveGameManager
			// remains once the menu is shown.
			Assert.Equal(new[] { "Cave1", "MainMenu" }, Host.LevelsRequested);
			Assert.Null(UnityEngine.Object.FindObjectOfType(typeof(CaveGameManager)));
			GameUtils.LoadGameChapter(1);
			World.Run(2f);

			c = Cave.Last;
			Assert.True(c.Saves.RestoredGame);
			Assert.Equal(55, Managers.Player.Money);
			Assert.Equal(1, c.DayCounter.Day);
			Assert.Single(Managers.Objects.DragonManager.GetAllDragons());
			// These values are read from the save data, not from the managers.
			Assert.Equal(7, c.SaveData.essences);
			Assert.True(c.SaveData.InCave1);
			Assert.Equal(1, c.SaveData.daysElapsedInCave1);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void AnUnsavedChapterLoadsNothingALoadIsUsedOnceAndDeletingTheProfileLeavesNoneOfTheCavesKeys()
		{
			Cave c = Play();
			Assert.False(c.Saves.RestoredGame);
			// Chapter 2 was never saved, so loading it requests no level.
			GameUtils.LoadGameChapter(2);
			World.Run(0.1f);
			Assert.Equal(new[] { "Cave1" }, Host.LevelsRequested);

			c.StartDay();
			Cave.Hatch(Managers.Objects.DragonManager.GetAllNests()[0]);
			GameUtils.SaveGameChapter(1);
			// The saved chapter loads once. Loading Cave1 directly afterwards gives a new game
			// with no dragons.
			Assert.True(Reload().Saves.RestoredGame);
			Application.LoadLevel("Cave1");
			World.Run(2f);
			Assert.False(Cave.Last.Saves.RestoredGame);
			Assert.Empty(Managers.Objects.DragonManager.GetAllDragons());

			GameUtils.DeleteProfile("Ann");
			// Deleting Ann must remove every menu key that starts with that name.
			Assert.DoesNotContain(Menu.Keys(), k => k.StartsWith("Ann"));
			Assert.Empty(Host.Errors);
		}
	}
}
