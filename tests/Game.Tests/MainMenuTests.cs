/*
 * Tests drive the main menu through clicks on its buttons and check what it shows, which levels it
 * requests and what the save data holds afterwards. Profile progress is prepared with InCave,
 * which loads a blank scene holding the save managers, reloads the profile tier, runs an action
 * and stores the tier again. After that, Menu.Restart brings the menu back on that stored data.
 * Unlock and Run set achievements or a cave run from inside such a scene. Misc swaps the data
 * folder for a copy with one Misc.xml key rewritten, and the copy lasts only for a using block.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using M = MainMenuExample.MainMenuScene;

namespace Game.Tests
{
	public class MainMenuTests
	{
		[Fact]
		public void NightmareIsConfirmedThenStoredWithTheProfile()
		{
			// Typing a name on a fresh menu leads to the difficulty board, with nightmare open.
			Menu.Fresh();
			Menu.Type("Alice");
			Assert.True(M.DifficultyView.active);
			Assert.False(M.NightmareLock.active);

			// Nightmare is not stored at once. It swaps the difficulty board for the confirmation
			// board, and the flag stays false until confirmed.
			EZHost.Click(M.NightmareButton);
			Assert.False(M.DifficultyView.active);
			Assert.True(M.ConfirmationView.active);
			Assert.False(SaveDataContainer.Instance.nightmare);
			EZHost.Click(M.ConfirmNightmareButton);

			Assert.False(M.ConfirmationView.active);
			Assert.Empty(Host.Errors);
			// The restart proves the choice was stored: the name setter stays hidden because a
			// profile exists, and the profile comes back with nightmare set.
			Menu.Restart();
			Assert.False(M.NameSetter.active);
			Assert.Equal("Alice", SaveGameMaster.GetActiveProfile());
			Assert.True(SaveDataContainer.Instance.nightmare);
		}

		[Fact]
		public void CasualOnTheConfirmationBoardBacksOutOfNightmare()
		{
			Menu.Fresh();
			Menu.Type("Alice");
			EZHost.Click(M.NightmareButton);

			// Casual on the confirmation board closes it, and after a restart nightmare is still
			// false.
			EZHost.Click(M.ConfirmCasualButton);

			Assert.False(M.ConfirmationView.active);
			Menu.Restart();
			Assert.False(SaveDataContainer.Instance.nightmare);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void MiscSwitchesSkipTheDifficultyOrLockNightmare()
		{
			// Only the exact "true" asks for the difficulty; without the board the profile is casual at once.
			using (Misc("MM_nightmareOption", "True"))
			{
				Menu.Fresh();
				Menu.Type("Alice");
				Assert.Equal(new[] { "Alice" }, SaveGameMaster.GetProfiles());
				Assert.False(M.DifficultyView.active);
				Assert.False(SaveDataContainer.Instance.nightmare);
				Assert.Empty(Host.Errors);
			}
			// The first copy is deleted and the data path restored when its block ends, so this
			// block sees only the locked switch. The button is disabled, a click opens no
			// confirmation, and casual still closes the board.
			using (Misc("MM_nightmareLocked", "true"))
			{
				Menu.Fresh();
				Menu.Type("Alice");
				Assert.True(M.NightmareLock.active);
				Assert.Equal(UIButton.CONTROL_STATE.DISABLED, M.NightmareButton.controlState);
				EZHost.Click(M.NightmareButton);
				Assert.False(M.ConfirmationView.active);
				EZHost.Click(M.CasualButton);
				Assert.False(M.DifficultyView.active);
				Assert.Empty(Host.Errors);
			}
		}

		[Fact]
		public void PlayAdventureAsksForTheIntroOnANewProfileAndTheMapOnceCave1IsInProgress()
		{
			// A new profile has no cave flags, so Play Adventure requests the intro cinematic.
			Menu.Fresh("Alice");

			EZHost.Click(M.PlayAdventureButton);
			Assert.Equal(new[] { "Cinematics_Intro" }, Host.LevelsRequested);

			// The InCave1 flag set inside Cave1 and stored with the profile tier makes the same
			// button request the map.
			InCave("Cave1", () => SaveDataContainer.Instance.InCave1 = true);
			Menu.Restart();
			EZHost.Click(M.PlayAdventureButton);
			Assert.Equal(new[] { "Map" }, Host.LevelsRequested);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void ABonusModeAsksForItsIntroOrToContinueOrReplayItsRun()
		{
			Menu.Fresh("Alice");
			// Both achievements are earned, but only cave 102 has a run. Mode 1 goes straight to
			// its cinematic, while mode 2 first asks and requests nothing until answered.
			Unlock(true, true);
			InCave("Bonus2", () => Run(102));

			Menu.Restart();
			EZHost.Click(M.Mode1Button);
			Assert.Equal(new[] { "Cinematics_Bonus1" }, Host.LevelsRequested);

			Menu.Restart();
			EZHost.Click(M.Mode2Button);
			Assert.True(M.BonusQuestionView.active);
			Assert.Empty(Host.LevelsRequested);
			EZHost.Click(M.ContinueButton);
			Assert.Equal(new[] { "Bonus2" }, Host.LevelsRequested);

			Menu.Restart();
			EZHost.Click(M.Mode2Button);
			// Replay clears what Run set for cave 102: the flag goes false, progress from 0.5 to 0
			// and days from 3 to 0.
			EZHost.Click(M.ReplayButton);
			Assert.Equal(new[] { "Cinematics_Bonus2" }, Host.LevelsRequested);
			Assert.False(SaveDataContainer.Instance.InCave102);
			Assert.Equal(0f, SaveDataContainer.Instance.ProgressInCave(102));
			Assert.Equal(0, SaveDataContainer.Instance.DaysElapsedInCave(102));
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void AnsweredBonusQuestionsUnhookAndReplayResetsOnlyTheCaveAskedAbout()
		{
			Menu.Fresh("Alice");
			Unlock(true, true);
			InCave("Bonus1", () => Run(101));
			InCave("Bonus2", () => Run(102));
			Menu.Restart();

			// Cancel on mode 1's question must leave nothing hooked. Mode 2's Continue then
			// requests only Bonus2.
			EZHost.Click(M.Mode1Button);
			EZHost.Click(M.CancelButton);
			Assert.False(M.BonusQuestionView.active);
			EZHost.Click(M.Mode2Button);
			EZHost.Click(M.ContinueButton);
			Assert.Equal(new[] { "Bonus2" }, Host.LevelsRequested);

			Menu.Restart();
			EZHost.Click(M.Mode1Button);
			// Replaying mode 1 clears cave 101 alone, and cave 102 keeps its flag and its 0.5
			// progress.
			EZHost.Click(M.ReplayButton);
			Assert.Equal(new[] { "Cinematics_Bonus1" }, Host.LevelsRequested);
			Assert.False(SaveDataContainer.Instance.InCave101);
			Assert.True(SaveDataContainer.Instance.InCave102);
			Assert.Equal(0.5f, SaveDataContainer.Instance.ProgressInCave(102));
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void BonusButtonsStayLockedUntilTheChosenProfileEarnedTheirAchievement()
		{
			Menu.Fresh("Alice");
			// Alice earns only GameCompleted, and Bob is made afterwards without it. The menu is
			// restarted on Bob, who has neither mode.
			Unlock(true, false);
			Menu.NewProfile("Bob", false);
			Menu.Restart();

			Assert.Equal(UIButton.CONTROL_STATE.DISABLED, M.Mode1Button.controlState);
			Assert.True(M.Lock1.gameObject.active);
			EZHost.Click(M.Mode1Button);
			Assert.Empty(Host.LevelsRequested);

			// Choosing Alice applies her stored achievements: mode 1 opens and its lock hides,
			// while mode 2 stays locked because BonusLevelCompleted is false.
			Menu.Choose("Alice");
			Assert.True(M.Mode1Button.controlIsEnabled);
			Assert.False(M.Lock1.gameObject.active);
			Assert.True(SaveDataContainer.Instance.mode1Unlocked);
			Assert.False(M.Mode2Button.controlIsEnabled);
			Assert.True(M.Lock2.gameObject.active);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void LoadButtonLoadsSlot0OfTheActiveProfileAndNothingWithoutProfiles()
		{
			Menu.Fresh();
			// With no profile, Load requests nothing.
			EZHost.Click(M.LoadButton);
			Assert.Empty(Host.LevelsRequested);

			Menu.NewProfile("Alice", false);
			// A save in slot 0 made from inside Cave3 makes Load request Cave3.
			InCave("Cave3", () => SaveGameMaster.instance.Save(SaveGameMaster.GetActiveProfile(), 0, "quick"));
			Menu.Restart();
			EZHost.Click(M.LoadButton);
			Assert.Equal(new[] { "Cave3" }, Host.LevelsRequested);
			Assert.Empty(Host.Errors);
		}

		/// <summary>The achievements that unlock the bonus modes, earned and stored with the active profile.</summary>
		private static void Unlock(bool gameCompleted, bool bonusLevelCompleted)
		{
			AchievementManager.GetInstance().GameCompleted = gameCompleted;
			AchievementManager.GetInstance().BonusLevelCompleted = bonusLevelCompleted;
			// The flags are set on the live manager and only then written into the active profile.
			GameUtils.SaveProfileTier();
		}

		/// <summary>A run in progress in a cave, saved in its chapter slot as the cave saves it.</summary>
		private static void Run(int cave)
		{
			SaveDataContainer.Instance.SetInCave(cave, true);
			SaveDataContainer.Instance.SetProgressInCave(cave, 0.5f);
			// The values 0.5 and 3 are the ones the replay tests check for being reset or kept.
			SaveDataContainer.Instance.SetDaysElapsedInCave(cave, 3);
			GameUtils.SaveGameChapter(cave);
		}

		/// <summary>The cave's part, in a blank scene of that name with the profile's data: it loads the profile tier,
		/// plays, and stores the profile tier.</summary>
		private static void InCave(string scene, Action play)
		{
			// Each manager gets a GameDataSaver. One step after loading lets them start before the
			// profile tier is read into them.
			Host.RegisterScene(scene, () =>
			{
				new GameObject("SaveGameManager").AddComponent<SaveGameManager>();
				new GameObject("SaveDataContainer").AddComponent<SaveDataContainer>().gameObject.AddComponent<GameDataSaver>();
				new GameObject("AchievementManager").AddComponent<AchievementManager>().gameObject.AddComponent<GameDataSaver>();
			});
			Application.LoadLevel(scene);
			Host.Step(0.02f);
			GameUtils.ReloadProfileTier();
			play();
			GameUtils.SaveProfileTier();
		}

		/// <summary>Points Application.dataPath at a copy of Data/ whose Misc.xml gives the key that value, until disposed.</summary>
		private static IDisposable Misc(string key, string value)
		{
			// The original path is kept so Restore can put it back.
			string data = Host.DataPath;
			// A fresh GUID folder in the temp directory keeps each copy apart from the others.
			string copy = Path.Combine(Path.GetTempPath(), "game-tests-data-" + Guid.NewGuid().ToString("N"));
			foreach (string dir in new[] { "Misc", "Localization" })
			{
				Directory.CreateDirectory(Path.Combine(copy, dir));
				// Directory.GetFiles is not recursive, so only the top-level files of Misc and
				// Localization are copied.
				foreach (string file in Directory.GetFiles(Path.Combine(data, dir)))
				{
					File.Copy(file, Path.Combine(copy, dir, Path.GetFileName(file)));
				}
			}
			string misc = Path.Combine(copy, "Misc", "Misc.xml");
			string xml = File.ReadAllText(misc);
			// The group captures "<key>K</key>", any whitespace and "<value>". The old text up to
			// the next '<' is then replaced, so "<key>K</key> <value>old</value>" becomes
			// "<value>new</value>". With no match the file is written back unchanged.
			File.WriteAllText(misc, Regex.Replace(xml, "(<key>" + key + "</key>\\s*<value>)[^<]*", "${1}" + value));
			Host.DataPath = copy;
			// The path is restored before the copy is deleted, so nothing points at a missing
			// folder.
			return new Restore(() =>
			{
				Host.DataPath = data;
				Directory.Delete(copy, true);
			});
		}

		private sealed class Restore : IDisposable
		{
			private readonly Action undo;

			public Restore(Action undo)
			{
				this.undo = undo;
			}

			public void Dispose()
			{
				undo();
			}
		}
	}
}
