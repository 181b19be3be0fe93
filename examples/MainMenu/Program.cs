using System;
using System.IO;
using UnityEngine;

namespace MainMenuExample
{
	/// <summary>The engine's part for the main menu, and no more: it keeps PlayerPrefs in a file, loads the menu's scene,
	/// steps frames, answers what the game puts up (types the name into the name setter, clicks the difficulty) and
	/// clicks Play Adventure, then prints what the game did. Every decision is the game's.
	/// Usage: MainMenu [name] [--nightmare] [--new]   (--new: click Players, then New, to ask for another profile)
	/// The prefs file is MAIN_MENU_PREFS when set, else main-menu-example/PlayerPrefs.txt in the user's local data.</summary>
	public static class Program
	{
		private const float Frame = 0.02f;
		private const int MaxFrames = 500;

		public static int Main(string[] args)
		{
			string name = "Player";
			bool nightmare = false;
			bool newProfile = false;
			foreach (string arg in args)
			{
				if (arg == "--nightmare") nightmare = true;
				else if (arg == "--new") newProfile = true;
				else name = arg;
			}

			string prefs = Environment.GetEnvironmentVariable("MAIN_MENU_PREFS");
			if (string.IsNullOrEmpty(prefs))
			{
				prefs = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create),
					"main-menu-example", "PlayerPrefs.txt");
			}
			Console.WriteLine("PlayerPrefs: " + prefs);
			Host.Quiet = true;
			Host.Reset(prefs);
			MainMenuScene.Load();

			bool typed = false;
			bool askedForNew = false;
			for (int frame = 0; frame < MaxFrames; frame++)
			{
				Host.Step(Frame);
				if (frame == 0 && !MainMenuScene.NameSetter.active)
				{
					Console.WriteLine("profile found: the name setter stayed closed");
				}
				if (MainMenuScene.NameSetter.active && (UIManager.instance.FocusObject as UITextField) == MainMenuScene.NameField)
				{
					if (typed) break;
					Console.WriteLine("the game opened its name setter: typed \"" + name + "\" and committed");
					int infos = MainMenuScene.InfoTexts().Length;
					EZHost.Type(name + "\n");
					typed = true;
					string[] texts = MainMenuScene.InfoTexts();
					if (texts.Length > infos)
					{
						Console.WriteLine("name refused: " + texts[texts.Length - 1]);
						PrintProfiles();
						return 1;
					}
				}
				else if (MainMenuScene.DifficultyView.active)
				{
					Console.WriteLine("the game asked for the difficulty: clicked " + (nightmare ? "Nightmare" : "Casual"));
					EZHost.Click(nightmare ? MainMenuScene.NightmareButton : MainMenuScene.CasualButton);
				}
				else if (MainMenuScene.ConfirmationView.active)
				{
					Console.WriteLine("the game asked to confirm: clicked Nightmare");
					EZHost.Click(MainMenuScene.ConfirmNightmareButton);
				}
				else if (newProfile && !typed)
				{
					if (askedForNew) break;
					Console.WriteLine("clicked Players, then New");
					EZHost.Click(MainMenuScene.PlayersButton);
					EZHost.Click(MainMenuScene.NewPlayerButton);
					askedForNew = true;
				}
				else
				{
					Console.WriteLine("clicked Play Adventure");
					EZHost.Click(MainMenuScene.PlayAdventureButton);
					PrintProfiles();
					Console.WriteLine("difficulty: " + (SaveDataContainer.Instance.nightmare ? "nightmare" : "casual"));
					Console.WriteLine("scene requested: " + string.Join(", ", Host.LevelsRequested));
					Host.Step(Frame);
					return Host.Errors.Count == 0 ? 0 : 3;
				}
			}
			Console.WriteLine("the menu stopped answering");
			return 2;
		}

		private static void PrintProfiles()
		{
			string[] profiles = SaveGameMaster.GetProfiles();
			Console.WriteLine("profiles: " + (profiles.Length > 0 ? string.Join(", ", profiles) : "(none)"));
			Console.WriteLine("active profile: " + (profiles.Length > 0 ? SaveGameMaster.GetActiveProfile() : "(none)"));
		}
	}
}
