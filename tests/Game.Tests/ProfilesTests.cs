using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;
using M = MainMenuExample.MainMenuScene;

namespace Game.Tests
{
	public class ProfilesTests
	{
		[Fact]
		public void ANameTypedAndCommittedBecomesTheActiveProfile()
		{
			Menu.Fresh();
			Assert.True(M.NameSetter.active);
			Assert.Same(M.NameField, UIManager.instance.FocusObject);

			EZHost.Type("Alice");
			EZHost.Click(M.CommitNameButton);

			Assert.Equal(new[] { "Alice" }, SaveGameMaster.GetProfiles());
			Assert.Equal("Alice", SaveGameMaster.GetActiveProfile());
			Assert.False(M.NameSetter.active);
			Assert.Equal("Alice's Cave", M.NameLabel.Text);
			Assert.True(M.DifficultyView.active);
			EZHost.Click(M.CasualButton);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void RefusedNamesShowTheirInfoTextAndKeepTheNameSetterOpen()
		{
			Menu.Fresh("Alice");
			string[] refused = { "", "Al ice", "Bob!", "a/b", "Alice" };
			for (int i = 0; i < refused.Length; i++)
			{
				Menu.Type(refused[i]);
				string[] infos = M.InfoTexts();
				Assert.Equal(i + 1, infos.Length);
				Assert.Equal(refused[i] == "Alice" ? "This name already exists!" : "Invalid name!", infos[i]);
				Assert.True(M.NameSetter.active);
			}
			Assert.Equal(new[] { "Alice" }, SaveGameMaster.GetProfiles());

			// The open name setter takes the focus back every 0.1 s; names differing only in case are new.
			World.Run(0.12f);
			UIManager.instance.FocusObject = null;
			World.Run(0.12f);
			Assert.Same(M.NameField, UIManager.instance.FocusObject);
			Menu.Type("alice");
			Assert.Equal(new[] { "Alice", "alice" }, SaveGameMaster.GetProfiles());
			Assert.False(M.NameSetter.active);
			EZHost.Click(M.CasualButton);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void ChoosingAnotherProfileLoadsItsOwnData()
		{
			Menu.Fresh("Alice");
			Menu.NewProfile("Bob", true);
			Menu.NewProfile("Cleo", false);
			Assert.False(SaveDataContainer.Instance.nightmare);

			Menu.Choose("Bob");

			Assert.Equal("Bob", SaveGameMaster.GetActiveProfile());
			Assert.True(SaveDataContainer.Instance.nightmare);
			Assert.Equal("Bob's Cave", M.NameLabel.Text);
			Assert.False(M.PlayerChooser.active);
			Menu.Restart();
			Assert.Equal("Bob", SaveGameMaster.GetActiveProfile());
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void DeletingAProfileLeavesNoneOfItsKeys()
		{
			Menu.Fresh();
			Menu.NewProfile("Alice", true);
			Menu.NewProfile("Bob", false);
			Menu.Choose("Alice");
			AchievementManager.GetInstance().GameCompleted = true;
			GameUtils.SaveProfileTier();
			GameUtils.SaveGameChapter(1);
			Assert.Contains(Menu.Keys(), k => k.StartsWith("Alice.1."));

			Menu.Delete("Alice");

			Assert.Equal("Delete player Alice?", M.DeleteDialogText.Text);
			Assert.False(M.DeleteDialog.active);
			Assert.Equal(new[] { "Bob" }, SaveGameMaster.GetProfiles());
			Assert.Equal("Bob", SaveGameMaster.GetActiveProfile());
			Assert.False(SaveDataContainer.Instance.nightmare);
			Assert.DoesNotContain(Menu.Keys(), k => k.StartsWith("Alice"));
			Assert.DoesNotContain(Menu.Values(), v => v.Contains("Alice"));
			Assert.Contains(Menu.Keys(), k => k.StartsWith("Bob."));

			// With the last profile gone the game asks for a new name.
			Menu.Delete("Bob");
			Assert.Empty(SaveGameMaster.GetProfiles());
			Assert.DoesNotContain(Menu.Keys(), k => k.StartsWith("Bob"));
			Assert.True(M.NameSetter.active);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void DeleteAllEmptiesPlayerPrefsAndAsksForANewName()
		{
			Menu.Fresh("Alice", "Bob");
			EZHost.Click(M.PlayersButton);

			EZHost.Click(M.DeleteAllButton);
			Assert.True(M.DeleteAllDialog.active);
			EZHost.Click(M.DeleteAllYesButton);

			Assert.False(M.DeleteAllDialog.active);
			Assert.Empty(SaveGameMaster.GetProfiles());
			Assert.Empty(Menu.Keys());
			Assert.True(M.NameSetter.active);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void NoNewProfileIsOfferedOnceThirtyExist()
		{
			World.Fresh();
			for (int i = 0; i < 30; i++)
			{
				SaveGameMaster.CreateProfile("P" + i);
			}
			Menu.Open();

			EZHost.Click(M.PlayersButton);
			EZHost.Click(M.NewPlayerButton);

			Assert.False(M.NameSetter.active);
			Assert.Equal(30, M.PlayerList.Count);
			Assert.Empty(Host.Errors);
		}
	}

	/// <summary>The engine's and the player's part around the main menu scene (examples/MainMenu).</summary>
	internal static class Menu
	{
		/// <summary>A fresh world with the menu open and these profiles made by typing, casual, the last one active.</summary>
		public static void Fresh(params string[] profiles)
		{
			World.Fresh();
			Open();
			foreach (string name in profiles)
			{
				NewProfile(name, false);
			}
		}

		/// <summary>Loads the menu on the current PlayerPrefs and lets it settle (MMManager waits 0.1 s).</summary>
		public static void Open()
		{
			M.Load();
			World.Run(0.2f);
		}

		/// <summary>Quits and starts the game again on the same PlayerPrefs file: only what was stored is left.</summary>
		public static void Restart()
		{
			PlayerPrefs.Save();
			Host.Reset(World.PrefsFile);
			Open();
		}

		/// <summary>Types a name into the name setter (opened with Players, New when it is closed), then Enter.</summary>
		public static void Type(string name)
		{
			if (!M.NameSetter.active)
			{
				EZHost.Click(M.PlayersButton);
				EZHost.Click(M.NewPlayerButton);
			}
			EZHost.Type(new string('\b', M.NameField.Text.Length) + name + "\n");
		}

		/// <summary>A new profile, answering the difficulty boards.</summary>
		public static void NewProfile(string name, bool nightmare)
		{
			Type(name);
			if (nightmare)
			{
				EZHost.Click(M.NightmareButton);
				EZHost.Click(M.ConfirmNightmareButton);
			}
			else
			{
				EZHost.Click(M.CasualButton);
			}
		}

		/// <summary>Opens the player chooser and clicks the profile's item.</summary>
		private static void Select(string name)
		{
			EZHost.Click(M.PlayersButton);
			for (int i = 0; i < M.PlayerList.Count; i++)
			{
				if (M.PlayerList.GetItem(i).Text == name) EZHost.Click(M.PlayerList.GetItem(i));
			}
		}

		public static void Choose(string name)
		{
			Select(name);
			EZHost.Click(M.ChooseButton);
		}

		public static void Delete(string name)
		{
			Select(name);
			EZHost.Click(M.DeleteButton);
			Assert.True(M.DeleteDialog.active);
			EZHost.Click(M.DeleteYesButton);
		}

		/// <summary>Every key of the PlayerPrefs file, once written.</summary>
		public static List<string> Keys()
		{
			return Column(1);
		}

		public static List<string> Values()
		{
			return Column(2);
		}

		private static List<string> Column(int column)
		{
			PlayerPrefs.Save();
			List<string> list = new List<string>();
			if (!File.Exists(World.PrefsFile)) return list;
			foreach (string line in File.ReadAllLines(World.PrefsFile))
			{
				string[] parts = line.Split('\t');
				if (parts.Length == 3) list.Add(Uri.UnescapeDataString(parts[column]));
			}
			return list;
		}
	}
}
