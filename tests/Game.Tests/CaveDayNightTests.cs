/*
 * Tests a new cave game's start-up and its day and night cycle. NewGame resets the world, loads
 * the cave with an optional setup hook and lets two seconds pass. Each test then drives the game
 * through button clicks and World.Run, and reads the state of managers, GUI, save data and
 * dialogs. Most tests end by checking that Host.Errors stayed empty.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>A new game set up by InitializationManager, and the cave's day and night.</summary>
	public class CaveDayNightTests
	{
		/// <summary>
		/// World.Fresh comes before Cave.Load so each test builds its cave in a reset world; more
		/// is passed into Cave.Load, and the tests use it to change settings that the asserts then
		/// find in the built game.
		/// </summary>
		private static Cave NewGame(System.Action<Cave> more = null)
		{
			World.Fresh();
			Cave c = Cave.Load(true, more);
			World.Run(2f);
			return c;
		}

		/// <summary>
		/// Clicks the UIButton on the control's object without advancing time, so a dialog or state
		/// change the click makes synchronously can be checked at once; Press adds 0.1 s after the
		/// click.
		/// </summary>
		private static void Click(Component control)
		{
			EZHost.Click(control.GetComponent<UIButton>());
		}

		/// <summary>Clicks the control and lets a tenth of a second pass.</summary>
		private static void Press(Component control)
		{
			Click(control);
			World.Run(0.1f);
		}

		/// <summary>
		/// Instantiated prefabs carry Unity's "(Clone)" suffix; GameObject.Find returns null when
		/// none is active, which the tests use to check that a dialog has closed.
		/// </summary>
		private static GameObject Dialog(string name)
		{
			return GameObject.Find(name + "(Clone)");
		}

		[Fact]
		public void NewGameBuildsTheCaveFromTheInspectorAndStartsTheNight()
		{
			// Each value set here is checked below on the built object: four positions, the dragon
			// and chef flags, and mana 3 showing up as the tree's ManaCount.
			Cave c = NewGame(delegate(Cave cave)
			{
				cave.Init.initialNestPosition = new Vector3(1, 0, -2);
				cave.Init.initialRackPosition = new Vector3(-6, 0, -8);
				cave.Init.initialChestPosition = new Vector3(4, 0, 3);
				cave.Init.initialManaTreePosition = new Vector3(9, 0, -5);
				cave.Init.dragon2Enabled = true;
				cave.Init.chefEnabled = false;
				cave.Init.partyTimeEnabled = false;
				cave.ManagersObject.GetComponent<PlayerManager>().mana = 3;
			});

			NestScript nest = Assert.Single(Managers.Objects.DragonManager.GetAllNests());
			Assert.Equal(new Vector3(1, 0, -2), nest.transform.localPosition);
			Assert.NotNull(nest.Egg);
			FoodRack rack = Managers.Objects.Racks.GetComponentInChildren<FoodRack>();
			Assert.Equal(new Vector3(-6, 0, -8), rack.transform.localPosition);
			Assert.True(rack.IsFull());
			// A full rack without upgrades counts 6 portions here; the third test's
			// foodRack3Upgrade raises the count to 10.
			Assert.Equal(6, Managers.Food.GetOverallFoodCount());
			Chest chest = Assert.Single(Managers.Objects.ChestManager.GetAllCaveChests()).GetComponent<Chest>();
			Assert.Equal(new Vector3(4, 0, 3), chest.transform.localPosition);
			Assert.Equal("close", chest.chestLvl1.GetCurAnim().name);
			ManaTree tree = Assert.Single(Managers.Mana.GetAllManaTrees());
			Assert.Equal(new Vector3(9, 0, -5), tree.transform.localPosition);
			Assert.Equal(Managers.Objects.ManaTrees.transform, tree.transform.parent);
			Assert.Equal(3, tree.ManaCount);

			Assert.True(Managers.Player.Dragon2Enabled);
			Assert.False(Managers.Player.ChefEnabled);
			// The enabled second dragon leaves its buy button unlocked, while the disabled chef
			// locks his.
			Assert.False(Managers.Gui.buyDragon2Button.Locked);
			Assert.True(Managers.Gui.buyChefButton.Locked);
			Assert.True(Managers.Gui.spell2Button.lockImage.gameObject.active);
			Assert.True(Managers.Gui.shopButton.active);

			Assert.NotNull(c.InitialTutorial.transform.Find("InitialBoardBoard(Clone)/@OKButton"));
			Assert.True(c.Game.IsNight);
			Assert.Equal("Day 1", c.DayCounter.dayCountText.Text);
			Assert.True(Managers.Gui.clockButton.gameObject.active);
			Assert.True(c.SaveData.InCave1);
			Assert.False(c.SaveData.DayInCave1);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void DaysAndNightsFollowTheClockAndSaveOnEvenDays()
		{
			// Two day lengths, 10 s and then 20 s, so the second day can be told apart from the
			// first by its timing.
			Cave c = NewGame(delegate(Cave cave) { cave.Clock.dayTimes = new float[] { 10f, 20f }; });
			int saves = 0;
			SaveGameManager.instance.CallBeforeSave(delegate { saves++; });
			bool dusk = false;
			c.Clock.HalfWayThrough += delegate { dusk = true; };

			Click(c.ClockButton);
			World.Run(1f);
			Assert.True(c.Game.IsDay);
			Assert.Equal(1, c.DayCounter.Day);
			Assert.Equal("Monday", c.DayCounter.dayNameText.Text);
			Assert.True(c.SaveData.DayInCave1);
			Assert.Equal(1, c.SaveData.daysElapsedInCave1);
			Assert.Equal(0, saves);
			Assert.False(Managers.Gui.clockButton.gameObject.active);
			// Time counts from the click. Half of the 10 s day is 5 s, so dusk falls between 4.9 s
			// (1 + 3.9) and 5.1 s. The finishing sound starts by 5.6 s, and night comes by 10.1 s.
			World.Run(3.9f);
			Assert.False(dusk);
			World.Run(0.2f);
			Assert.True(dusk);
			Assert.False(Managers.Audio.DayFinishes.isPlaying);
			World.Run(0.5f);
			Assert.True(Managers.Audio.DayFinishes.isPlaying);
			Assert.True(c.Game.IsDay);
			World.Run(4.5f);
			Assert.True(c.Game.IsNight);
			Assert.False(c.SaveData.DayInCave1);
			Assert.True(c.SaveData.InCave1);
			Assert.Equal(0, saves);

			Click(c.ClockButton);
			World.Run(1f);
			Assert.Equal(2, c.DayCounter.Day);
			Assert.Equal("Tuesday", c.DayCounter.dayNameText.Text);
			// No save happened during day 1; starting day 2 gives the first save, and ending it
			// gives the second.
			Assert.Equal(1, saves);
			// Day 2 uses the second entry, 20 s: it is still day at 16 s (1 + 15) and night at 21
			// s.
			World.Run(15f);
			Assert.True(c.Game.IsDay);
			World.Run(5f);
			Assert.True(c.Game.IsNight);
			Assert.Equal(2, saves);
			Assert.Equal(2, c.SaveData.daysElapsedInCave1);
			Assert.Empty(Host.Errors);
		}
	
		[Fact]
		public void NewGameRackFollowsItsUpgradeManaFillsTheTreeAndASkippedTutorialStaysHidden()
		{
			Cave c = NewGame(delegate(Cave cave)
			{
				// The rack upgrade raises the food count to 10, mana 8 fills every tree, and a
				// skipped tutorial leaves InitialTutorial with no children.
				cave.SaveData.foodRack3Upgrade = true;
				cave.ManagersObject.GetComponent<PlayerManager>().mana = 8;
				cave.InitialTutorial.transform.parent.GetComponent<TutorialManager>().Skipped = true;
			});

			Assert.Equal(10, Managers.Food.GetOverallFoodCount());
			Assert.True(Managers.Mana.AreAllManaTreesFull());
			Assert.Equal(0, c.InitialTutorial.transform.childCount);
			Assert.True(c.Game.IsNight);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void LowFoodStopsTheDayUntilOkAndTheNightGuiWaitsForTheDialog()
		{
			Cave c = NewGame();
			FoodRack rack = Managers.Objects.Racks.GetComponentInChildren<FoodRack>();
			// Two portions are taken so the rack is no longer full; 35 of 40 gems also leaves the
			// chests room for fewer than ten, yet only the low-food dialog is expected.
			rack.GetFood();
			rack.GetFood();
			Managers.Objects.ChestManager.AddGems(GEM_TYPE.GEM_1A, 35);

			Click(c.ClockButton);
			// The clock button is clicked twice; the single OKButton found afterwards shows that
			// only one dialog was opened.
			Press(c.ClockButton);
			GameObject warning = Dialog("LowFoodWarning");
			Assert.NotNull(warning);
			Assert.Null(Dialog("FullChestsWarning"));
			Assert.Single(Object.FindObjectsOfType(typeof(ObjectClickedScript)), o => ((ObjectClickedScript)o).name == "OKButton");
			Assert.True(c.Game.IsNight);
			Assert.False(Managers.Gui.IsGUIEnabled);
			Assert.False(Managers.Gui.editButton.controlIsEnabled);

			// Cancel closes the warning and keeps the night, and the edit button works again.
			Press(warning.transform.Find("board/CancelButton"));
			Assert.Null(Dialog("LowFoodWarning"));
			Assert.True(c.Game.IsNight);
			Assert.True(Managers.Gui.editButton.controlIsEnabled);

			Click(c.ClockButton);
			// Right after the click, without any time passing, the warning already exists, and OK
			// starts the day.
			Press(Dialog("LowFoodWarning").transform.Find("board/OKButton"));
			Assert.True(c.Game.IsDay);
			Assert.Null(Dialog("LowFoodWarning"));
			Assert.True(Managers.Gui.IsGUIEnabled);

			Press(c.StartNightButton);
			Assert.True(c.Game.IsNight);
			// The fill bubble targets the rack that was emptied earlier, and the chest bar shows
			// the 35 gems added.
			Assert.Same(rack, Managers.Gui.fillRacks.GetComponentInChildren<FillRackButton>().rackToFill);
			Assert.Equal("35/40", Managers.Gui.chestProgresses.GetComponentInChildren<SpriteText>().Text);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void ChestsWithRoomForLessThanTenGemsStopTheDayUntilOkOrASwapToTheJewelery()
		{
			Cave c = NewGame();
			// 30 of 40 gems leaves room for exactly ten, so the day starts without a warning; one
			// more gem leaves room for nine, and the warning appears.
			Managers.Objects.ChestManager.AddGems(GEM_TYPE.GEM_1A, 30);
			Press(c.ClockButton);
			Assert.True(c.Game.IsDay);
			Press(c.StartNightButton);

			Managers.Objects.ChestManager.AddGems(GEM_TYPE.GEM_1A, 1);
			Press(c.ClockButton);
			Assert.NotNull(Dialog("FullChestsWarning"));
			Assert.True(c.Game.IsNight);
			Assert.True(Managers.Gui.jeweleryButton.controlIsEnabled);
			// Swapping to the jewelery closes the warning, and the night goes on; swapping back
			// lets the clock raise the warning again.
			Managers.Objects.CaveJewelerySwapManager.SwapToJewelery();
			World.Run(0.1f);
			Assert.Null(Dialog("FullChestsWarning"));
			Assert.True(c.Game.IsNight);
			Managers.Objects.CaveJewelerySwapManager.SwapToCave();

			Click(c.ClockButton);
			Press(Dialog("FullChestsWarning").transform.Find("board/OKButton"));
			Assert.True(c.Game.IsDay);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void StartDayButtonWarnsOfLowFoodOnlyWhileARackHasRoomAndStartNightButtonNeverWarns()
		{
			Cave c = NewGame(delegate(Cave cave)
			{
				// Lowers the level-1 capacity on the rack prefab before the cave is built from it.
				cave.ManagersObject.GetComponent<PrefabManager>().foodRackPrefab.GetComponent<FoodRack>().capacityLvl1 = 4;
			});

			Press(c.ClockButton);
			Assert.NotNull(Dialog("LowFoodWarning"));
			Press(Dialog("LowFoodWarning").transform.Find("board/CancelButton"));

			Press(c.StartDayButton);
			Assert.True(c.Game.IsDay);
			Assert.Null(Dialog("LowFoodWarning"));

			Press(c.StartNightButton);
			Assert.True(c.Game.IsNight);
			// Taking one portion gives the rack room, and now the start-day button stops at the
			// warning, placed at the world origin.
			Managers.Objects.Racks.GetComponentInChildren<FoodRack>().GetFood();
			Press(c.StartDayButton);
			Assert.True(c.Game.IsNight);
			Assert.Equal(Vector3.zero, Dialog("LowFoodWarning").transform.position);
			Press(Dialog("LowFoodWarning").transform.Find("board/OKButton"));
			Assert.True(c.Game.IsDay);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void WithoutTheTimerTheEndOfTheDayOnlyShowsTheClockButtonWhichStartsTheNight()
		{
			// With timerDriven off, the day does not end on its own: after 60 s it is still day,
			// and only the clock button comes back.
			Cave c = NewGame(delegate(Cave cave) { cave.Game.timerDriven = false; });
			Click(c.ClockButton);
			World.Run(1f);
			Assert.False(Managers.Gui.clockButton.gameObject.active);

			World.Run(60f);
			Assert.True(c.Game.IsDay);
			Assert.True(Managers.Gui.clockButton.gameObject.active);
			Press(c.ClockButton);
			Assert.True(c.Game.IsNight);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void AFrozenClockStandsStillAndTimeGivenBackDelaysTheNight()
		{
			Cave c = NewGame(delegate(Cave cave) { cave.Clock.dayTimes = new float[] { 10f }; });
			Click(c.ClockButton);
			World.Run(4f);
			// One click plus 4 s of a 10 s day leaves 6 s, compared to one decimal place.
			Assert.Equal(6f, c.Clock.RemainingTimeToNight(), 1);

			c.Clock.FreezeClock();
			World.Run(10f);
			Assert.True(c.Game.IsDay);
			Assert.Equal(6f, c.Clock.RemainingTimeToNight(), 1);
			Assert.True(c.Clock.frozenFront.enabled);
			Assert.False(c.Clock.normalFront.enabled);
			c.Clock.UnfreezeClock();
			// 6 s remaining plus 20 s given back would be 26 s, but the test expects 10 s, the
			// full day's length, and night then comes between 9.5 s and 10.5 s later.
			c.Clock.ReturnTimeAnimated(20f);
			Assert.Equal(10f, c.Clock.RemainingTimeToNight(), 1);

			World.Run(9.5f);
			Assert.True(c.Game.IsDay);
			World.Run(1f);
			Assert.True(c.Game.IsNight);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void TheDayCounterNamesTheWeekdayFromMondayToSundayAndAgain()
		{
			Cave c = NewGame();

			// Weekday names repeat every seven days: 7 is Sunday, 8 is Monday again, and 13 is
			// Saturday; the reversed text puts the number before "Day".
			c.DayCounter.Day = 7;
			Assert.Equal("Sunday", c.DayCounter.dayNameText.Text);
			Assert.True(c.DayCounter.IsSunday());
			c.DayCounter.Day = 8;
			Assert.Equal("Monday", c.DayCounter.dayNameText.Text);
			Assert.Equal("Day 8", c.DayCounter.dayCountText.Text);
			Assert.Equal("8 Day", c.DayCounter.dayCountTextReversed.Text);
			Assert.False(c.DayCounter.IsSunday());
			c.DayCounter.Day = 13;
			Assert.Equal("Saturday", c.DayCounter.dayNameText.Text);
		}
	}
}
