using System;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The cheats (KeyPhraseTypedTrigger, ActivateCheatsAction,
	/// KeyPressedTrigger and the cave's *Cheat).</summary>
	public class CheatsTests
	{
		private GameObject cheats;

		/// <summary>A new game with the cave's cheats object: the key phrase read from Misc.xml, the action that turns the
		/// cheats on, every cave cheat, and an F12 key that turns them off again (deactivated until then).</summary>
		private Cave NewGame()
		{
			return Cave.NewGame(delegate(Cave cave)
			{
				cheats = new GameObject("Cheats");
				cheats.AddComponent<KeyPhraseTypedTrigger>();
				cheats.AddComponent<ActivateCheatsAction>();
				foreach (Type cheat in new[] { typeof(AddMoneyCheat), typeof(AddGemsCheat), typeof(AddEssencesCheat), typeof(AddDayCheat),
					typeof(AddPopulationCheat), typeof(AddManaCheat), typeof(CreateManaCheat), typeof(CompleteQuestCheat),
					typeof(EnableAllCheat), typeof(GetAllAchievementsCheat), typeof(EnableAllSchoolUpgradesCheat) })
				{
					cheats.AddComponent(cheat);
				}
				KeyPressedTrigger off = cheats.AddComponent<KeyPressedTrigger>();
				off.key = "f12";
				off.sendOn = false;
				off.deactivated = true;
				cave.Init.dragon3Enabled = false;
				cave.Init.partyTimeEnabled = false;
				// The quest displayer's part: it listens to the progress.
				((QuestManager)UnityEngine.Object.FindObjectOfType(typeof(QuestManager))).QuestProgressChanged += delegate { };
			});
		}

		private static void Type(string keys)
		{
			foreach (char key in keys)
			{
				Host.PressKey(key.ToString());
				Host.Step(0.02f);
			}
		}

		private static void Press(string key)
		{
			Host.PressKey(key);
			World.Run(0.5f);
		}

		/// <summary>What each key changes, read from the game: money, gems in chests, essences, day, population cap, mana,
		/// mana balls on the floor, quest progress, the third dragon and party time enabled, achievements, school upgrades.</summary>
		private static readonly string[] Keys = { "f2", "f3", "f4", "1", "4", "f6", "f7", "f8", "f1", "2", "3" };

		private static string State()
		{
			PlayerManager p = Managers.Player;
			return string.Join(" ", p.Money, Managers.Objects.ChestManager.GetOverallCollectedGemCount(), p.Essences, Managers.Gui.dayCounter.Day,
				p.CavePopulationCap, Managers.Mana.GetAllManaTrees()[0].ManaCount, Managers.Objects.SweepingFloor.transform.childCount,
				Managers.Objects.QuestManager.CurrentQuestProgress, p.Dragon3Enabled, p.SpellPartyTimeEnabled,
				AchievementManager.GetInstance().TrollKills, p.Chef3Upgrade);
		}

		[Fact]
		public void TheKeyPhraseFromMiscXmlTurnsTheCheatsOnAndThenEachKeyDoesItsJob()
		{
			NewGame();
			foreach (string key in Keys)
			{
				Press(key);
			}
			Assert.Equal("10 0 0 0 3 0 0 0 False False 0 False", State());

			Type("dragon");
			foreach (string key in Keys)
			{
				Press(key);
			}

			Assert.Equal("110 9 10 1 4 1 1 1 True True 99999 True", State());
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void AWrongKeyStartsThePhraseOverAndTheOffKeyWorksOnlyWhileTheCheatsAreOn()
		{
			NewGame();
			Press("f12");
			Type("dragxon");
			Type("ddragon");
			Press("f2");
			Assert.Equal(10, Managers.Player.Money);

			Type("xdragon");
			Press("f2");
			Assert.Equal(110, Managers.Player.Money);
			Assert.False(cheats.GetComponent<KeyPressedTrigger>().deactivated);
			Press("f12");
			Press("f2");
			Assert.Equal(110, Managers.Player.Money);
			Assert.True(cheats.GetComponent<KeyPressedTrigger>().deactivated);

			Type("dragon");
			Press("f2");
			Assert.Equal(210, Managers.Player.Money);
			Assert.Empty(Host.Errors);
		}
	}
}
