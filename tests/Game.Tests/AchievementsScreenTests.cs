/*
 * Tests the achievements screen and the achievement pop-ups in scenes built by hand through the
 * test host. BuildScreen loads a scene with a save container, an AchievementManager and an
 * Achievements screen whose picture triggers, three groups and reward buttons are wired directly.
 * After the load it marks some achievements as earned on the manager, and World.Run then lets the
 * screen react. The first two tests read the pictures' renderers and the reward buttons, and the
 * first also reloads the profile tier to check what was saved. The pop-up test repeats the same
 * steps in two scenes and builds only a manager and a displayer.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The achievements screen (Achievements, AchievementGroup) and the pop-ups (AchievementDisplayer).</summary>
	public class AchievementsScreenTests
	{
		/// <summary>
		/// Keeps what the tests read after the build: the screen, the manager, and the renderers of
		/// the five pictures whose visibility is checked. The other pictures' renderers are not
		/// kept.
		/// </summary>
		private class Board
		{
			public Achievements screen;
			public AchievementManager manager;
			public MeshRenderer worm, voodoo, trolls, gameCompleted, debris;
		}

		/// <summary>An achievement's picture: shown when its trigger turns on, hidden when it turns off.</summary>
		private static ManualTrigger Picture(string name, out MeshRenderer picture)
		{
			// The trigger is returned because the screen's fields take triggers. The renderer
			// comes back through the out parameter so a test can check whether it is shown.
			GameObject go = new GameObject(name);
			picture = go.AddComponent<MeshRenderer>();
			go.AddComponent<MeshRendererDisablingAction>().swapOnOff = true;
			return go.AddComponent<ManualTrigger>();
		}

		/// <summary>
		/// For pictures that no test checks: the renderer is thrown away.
		/// </summary>
		private static ManualTrigger Picture(string name)
		{
			MeshRenderer unused;
			return Picture(name, out unused);
		}

		/// <summary>The profile's managers (saved in the profile tier) and the achievements screen: a picture for each
		/// achievement, three groups (worm + voodoo doll, game + bonus level completed, troll kills) and their rewards.</summary>
		private static Board BuildScreen(bool earnedSendsOn)
		{
			Board s = new Board();
			Host.LoadScene(() =>
			{
				new GameObject("SaveDataContainer").AddComponent<SaveDataContainer>().gameObject.AddComponent<GameDataSaver>();
				s.manager = new GameObject("AchievementManager").AddComponent<AchievementManager>();
				// The manager gets its own GameDataSaver, so its unlock flags and earned state are
				// what the first test reads back after reloading the profile tier.
				s.manager.gameObject.AddComponent<GameDataSaver>();
				Achievements a = s.screen = new GameObject("Achievements").AddComponent<Achievements>();
				a.earnedSendsOn = earnedSendsOn;
				a.achievementWorm = Picture("Worm", out s.worm);
				a.achievementVoodooDoll = Picture("Voodoo", out s.voodoo);
				a.achievementTrollKills = Picture("Trolls", out s.trolls);
				a.achievementGameCompleted = Picture("GameCompleted", out s.gameCompleted);
				a.achievementDebris = Picture("Debris", out s.debris);
				a.achievementAllGems = Picture("AllGems");
				a.achievementGemsInNight = Picture("GemsInNight");
				a.achievementHeroesChained = Picture("HeroesChained");
				a.achievementMoneyInNight = Picture("MoneyInNight");
				a.achievementNoDragonDeath = Picture("NoDragonDeath");
				a.achievementPopulation = Picture("Population");
				a.achievementBonusLevelCompleted = Picture("BonusLevel");
				a.group1 = new GameObject("Group1").AddComponent<AchievementGroup>();
				// Each group lists the achievements it requires. Group1 needs worm and voodoo
				// doll, group2 needs game completed and bonus level, and group3 needs troll kills.
				a.group1.achievementWorm = a.group1.achievementVoodooDoll = true;
				a.group2 = new GameObject("Group2").AddComponent<AchievementGroup>();
				a.group2.achievementGameCompleted = a.group2.achievementBonusLevelCompleted = true;
				a.group3 = new GameObject("Group3").AddComponent<AchievementGroup>();
				a.group3.achievementTrollKills = true;
				a.reward1Button = new GameObject("Reward1").AddComponent<UIButton>();
				a.reward2Button = new GameObject("Reward2").AddComponent<UIButton>();
				a.reward3Button = new GameObject("Reward3").AddComponent<UIButton>();
			});
			// Worm, voodoo doll and game completed are marked earned, and troll kills are set to
			// 20, which the tests treat as earning the trolls picture. Bonus level and debris stay
			// unearned.
			s.manager.WormFound = true;
			s.manager.VoodooDoll = true;
			s.manager.GameCompleted = true;
			s.manager.TrollKills = 20;
			return s;
		}

		[Fact]
		public void ScreenShowsEarnedAchievementsAndUnlocksAndSavesTheRewardsOfCompleteGroups()
		{
			World.Fresh();
			// An active profile gives GameUtils.ReloadProfileTier below a profile tier to read
			// back.
			SaveGameMaster.CreateProfile("Ann");
			SaveGameMaster.SetActiveProfile("Ann");
			Board s = BuildScreen(true);
			World.Run(0.04f);

			Assert.True(s.worm.enabled && s.voodoo.enabled && s.trolls.enabled && s.gameCompleted.enabled);
			Assert.False(s.debris.enabled);
			// Group1 and group3 are fully earned, while group2 lacks the bonus level, so the
			// rewards come out true, false, true.
			Assert.Equal(new[] { true, false, true }, new[] { s.screen.reward1Button.controlIsEnabled, s.screen.reward2Button.controlIsEnabled, s.screen.reward3Button.controlIsEnabled });

			// Re-reading the saved tier makes the asserts check what was saved, not only what is
			// in memory. Reward1 pairs with the jewellery unlock and reward3 with Mode2, while
			// Mode1 (reward2) stays locked.
			GameUtils.ReloadProfileTier();
			Assert.True(s.manager.JeweleryPlaceUnlockedAchievement);
			Assert.False(s.manager.Mode1UnlockedAchievement);
			Assert.True(s.manager.Mode2UnlockedAchievement);
			Assert.True(s.manager.WormFound);
			Assert.Empty(Host.Errors);
		}

		/// <summary>With earnedSendsOn off the triggers are the other way round; a group with nothing ticked is
		/// complete.</summary>
		[Fact]
		public void InvertedTriggersAndAGroupWithNothingTicked()
		{
			World.Fresh();
			Board s = BuildScreen(false);
			// Unticking both of group2's achievements leaves it requiring nothing, and the test
			// expects that to count as complete: reward2 is enabled and Mode1 is unlocked.
			s.screen.group2.achievementGameCompleted = s.screen.group2.achievementBonusLevelCompleted = false;
			World.Run(0.04f);

			// With the triggers inverted, the earned worm and trolls pictures are hidden and the
			// unearned debris picture is shown.
			Assert.False(s.worm.enabled || s.trolls.enabled);
			Assert.True(s.debris.enabled);
			Assert.True(s.screen.reward2Button.controlIsEnabled);
			Assert.True(s.manager.Mode1UnlockedAchievement);
			Assert.Empty(Host.Errors);
		}

		/// <summary>In a cave an achievement earned after the first second shows its pop-up with the sound, for
		/// achievementShowTime; one earned in the first second, or any in the main menu, shows nothing.</summary>
		[Fact]
		public void PopUpWithSoundWhenEarnedInACaveAndNoneInTheMainMenu()
		{
			// The steps are the same in both scenes; only the scene named Cave is expected to show
			// a pop-up and play the sound.
			foreach (string scene in new[] { "Cave", "MainMenu" })
			{
				World.Fresh();
				AchievementManager manager = null;
				AchievementDisplayer displayer = null;
				Host.RegisterScene(scene, () =>
				{
					manager = new GameObject("AchievementManager").AddComponent<AchievementManager>();
					displayer = new GameObject("AchievementDisplayer").AddComponent<AchievementDisplayer>();
					displayer.gameObject.AddComponent<AudioSource>();
					displayer.achievementEarnedSound = new AudioClip("fanfare", 2f);
					displayer.achievementWormPrefab = Host.NewPrefab("WormPopUp");
					displayer.achievementTrollKillsPrefab = Host.NewPrefab("TrollsPopUp");
					displayer.achievementPosition = new Vector3(0f, 5f, 0f);
				});
				Application.LoadLevel(scene);
				Host.Step(0.02f);
				// Troll kills reach 20 at about 0.52 s, inside the first second, so no TrollsPopUp
				// appears. The worm is found at about 1.12 s, after the first second.
				World.Run(0.5f);
				manager.TrollKills = 20;
				World.Run(0.6f);
				manager.WormFound = true;
				Host.Step(0.02f);

				bool cave = scene == "Cave";
				// An instantiated prefab is named with the "(Clone)" suffix, so the pop-up is
				// found under that name.
				GameObject popUp = GameObject.Find("WormPopUp(Clone)");
				Assert.Equal(cave, popUp != null);
				Assert.Equal(cave, displayer.audio.isPlaying);
				Assert.Null(GameObject.Find("TrollsPopUp(Clone)"));
				if (cave)
				{
					Assert.Equal(new Vector3(0f, 5f, 0f), popUp.transform.position);
					// The test expects the pop-up to be gone three seconds later, so
					// achievementShowTime must stay within that.
					World.Run(3f);
					Assert.Null(GameObject.Find("WormPopUp(Clone)"));
				}
				Assert.Empty(Host.Errors);
			}
		}
	}
}
