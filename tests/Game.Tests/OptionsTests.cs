/*
 * Builds the main menu's options part from components in code and drives it through the test host.
 * Stored PlayerPrefs are loaded into Settings, shown on the board, changed through the controls
 * and written back by Apply. Control is the shared helper, also used by MapTests, that adds an EZ
 * GUI control whose click calls a named method on a target. The resolution tests give the host a
 * mode list, Wide or Square, load the startup scripts and check the resulting screen mode with
 * ScreenIs.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The options board, the stored settings, the screen resolution and the cursor.</summary>
	public class OptionsTests
	{
		/// <summary>
		/// Wide includes widescreen entries (1280×800, 1680×1050), while Square tops out at
		/// 1280×1024; every mode is 60 Hz.
		/// </summary>
		private static readonly Resolution[] Wide = { Res(800, 600), Res(1024, 768), Res(1280, 960), Res(1280, 800), Res(1680, 1050) };
		private static readonly Resolution[] Square = { Res(800, 600), Res(1024, 768), Res(1152, 864), Res(1280, 1024) };

		private static Resolution Res(int w, int h)
		{
			return new Resolution { width = w, height = h, refreshRate = 60 };
		}

		/// <summary>A control on the board whose click calls the method on the target, as the inspector wires it.</summary>
		internal static T Control<T>(string name, GameObject parent, MonoBehaviour target, string method) where T : AutoSpriteControlBase
		{
			GameObject go = new GameObject(name);
			if (parent != null) go.transform.parent = parent.transform;
			T control = go.AddComponent<T>();
			// A null target means the click calls nothing; the sliders and the fullscreen toggle
			// are built that way.
			control.scriptWithMethodToInvoke = target;
			control.methodToInvoke = method;
			return control;
		}

		private class Menu
		{
			/// <summary>
			/// Handles the tests keep after the scene builder has returned.
			/// </summary>
			public Options options;
			public AudioSource music;
			public UIButton open, apply;
		}

		/// <summary>The main menu's options part: Settings, the menu's audio (music through a volume adjuster), the
		/// graphics settings, the board with its sliders and toggles, and the menu's Options button.</summary>
		private static Menu BuildOptionsMenu()
		{
			Menu menu = new Menu();
			Host.LoadScene(() =>
			{
				new GameObject("Settings").AddComponent<Settings>();
				AudioMMManager audio = new GameObject("AudioMMManager").AddComponent<AudioMMManager>();
				audio.showBoard = new GameObject("ShowBoard").AddComponent<AudioSource>();
				GameObject music = new GameObject("Music");
				// The music object follows the music setting rather than the sound setting, so a
				// stored musicVolume of 0.3 gives a music volume of 0.3.
				music.AddComponent<GloballyAdjustableVolume>().useSoundSettingsInsteadOfMusicSettings = false;
				audio.Music = menu.music = music.audio;
				audio.musics = new[] { new AudioClip("theme", 60f) };
				new GameObject("Graphics").AddComponent<GraphicsSettingsNew>();
				Options options = menu.options = new GameObject("Options").AddComponent<Options>();
				options.view = new GameObject("OptionsBoard");
				options.masterVolumeSlider = Control<UISlider>("Master", options.view, null, null);
				options.musicSlider = Control<UISlider>("MusicVolume", options.view, null, null);
				options.soundSlider = Control<UISlider>("SoundVolume", options.view, null, null);
				options.fullscreenToggle = Control<UIStateToggleBtn>("Fullscreen", options.view, null, null);
				// Only the cursor toggle and the Apply, Back and Options buttons call into Options
				// on click; the test sets slider values directly and then clicks Apply to store
				// them.
				options.gameCursorToggle = Control<UIStateToggleBtn>("GameCursor", options.view, options, "CursorToggle");
				menu.apply = Control<UIButton>("Apply", options.view, options, "ApplyButtonClicked");
				Control<UIButton>("Back", options.view, options, "BackButtonClicked");
				menu.open = Control<UIButton>("OptionsButton", null, options, "ShowOptions");
			});
			return menu;
		}

		[Fact]
		public void OptionsBoardShowsStoredSettingsAndApplyStoresAndAppliesThem()
		{
			World.Fresh();
			Host.SetResolutions(Wide);
			// The prefs are set before the menu is built, so Settings reads them when it is
			// created.
			PlayerPrefs.SetFloat("masterVolume", 0.4f);
			PlayerPrefs.SetFloat("musicVolume", 0.3f);
			PlayerPrefs.SetFloat("soundVolume", 0.6f);
			PlayerPrefs.SetInt("fullscreen", 1);
			Menu menu = BuildOptionsMenu();
			Host.Step(0.02f);
			// The board starts hidden, yet the stored master and music volumes are already
			// applied.
			Assert.False(menu.options.view.active);
			Assert.Equal(0.4f, AudioListener.volume);
			Assert.Equal(0.3f, menu.music.volume, 4);

			EZHost.Click(menu.open);
			Assert.True(menu.options.view.active);
			Assert.Equal(0.4f, menu.options.masterVolumeSlider.Value);
			Assert.Equal(0.3f, menu.options.musicSlider.Value);
			Assert.Equal(0.6f, menu.options.soundSlider.Value);
			Assert.Equal(1, menu.options.fullscreenToggle.StateNum);
			// The cursor toggle shows state 1 although nothing was stored for it.
			Assert.Equal(1, menu.options.gameCursorToggle.StateNum);

			menu.options.masterVolumeSlider.Value = 0.7f;
			menu.options.musicSlider.Value = 0.9f;
			EZHost.Click(menu.options.fullscreenToggle);
			EZHost.Click(menu.apply);

			Assert.Equal(0.7f, PlayerPrefs.GetFloat("masterVolume"));
			Assert.Equal(0.9f, PlayerPrefs.GetFloat("musicVolume"));
			Assert.Equal(0, PlayerPrefs.GetInt("fullscreen"));
			Assert.Equal(0.7f, AudioListener.volume);
			Assert.Equal(0.9f, menu.music.volume, 4);
			// Leaving fullscreen with the Wide list gives the 1024×768 window.
			ScreenIs(1024, 768, false);

			// A new Settings instance reads PlayerPrefs again, which shows that Apply stored the
			// values.
			Settings reread = new GameObject("Settings2").AddComponent<Settings>();
			Assert.Equal(0.9f, reread.MusicVolume);
			Assert.Equal(0.7f, reread.MasterVolume);
			Assert.False(reread.Fullscreen);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void CursorToggleSwitchesBetweenTheGameCursorAndTheSystemCursorWithoutSaving()
		{
			World.Fresh();
			Menu menu = BuildOptionsMenu();
			GameObject handler = null;
			Host.LoadScene(() =>
			{
				CursorManager cursors = new GameObject("CursorManager").AddComponent<CursorManager>();
				cursors.cursorHandler = handler = new GameObject("CursorHandler");
				cursors.defaultCursorPrefab = Host.NewPrefab("DefaultCursor");
			});
			Host.Step(0.02f);
			// The copy of the default cursor prefab is the handler's first child; the toggle hides
			// and shows it.
			GameObject look = handler.transform.GetChild(0).gameObject;
			EZHost.Click(menu.open);

			EZHost.Click(menu.options.gameCursorToggle);
			Assert.True(Screen.showCursor);
			Assert.False(look.active);
			// Switching cursors writes no gameCursor key.
			Assert.False(PlayerPrefs.HasKey("gameCursor"));

			EZHost.Click(menu.options.gameCursorToggle);
			Assert.False(Screen.showCursor);
			Assert.True(look.active);
			Assert.Empty(Host.Errors);
		}

		private static void ScreenIs(int width, int height, bool fullScreen)
		{
			// Compares width, height and fullscreen (as 0 or 1) in one array, so a failure shows
			// all three.
			Assert.Equal(new[] { width, height, fullScreen ? 1 : 0 }, new[] { Screen.width, Screen.height, Screen.fullScreen ? 1 : 0 });
		}

		/// <summary>Init and GraphicsSetting take the largest wide mode when the list has one, else the largest 4:3
		/// one, each capped by the limits (GraphicsSetting windowed: the 4:3 one always).</summary>
		[Fact]
		public void InitAndGraphicsSettingPickTheLargestModeOfTheScreensShapeWithinTheLimits()
		{
			World.Fresh();
			Host.SetResolutions(Wide);
			Host.LoadScene(() => new GameObject("Init").AddComponent<Init>());
			// 1440×900 is not in the Wide list, so this mode comes from the limit rather than a
			// list entry. Square has no wide mode, and 1024×768 wins over its larger entries.
			ScreenIs(1440, 900, true);
			Host.SetResolutions(Square);
			Host.LoadScene(() => new GameObject("Init").AddComponent<Init>());
			ScreenIs(1024, 768, true);

			Host.SetResolutions(Wide);
			// With fullscreen stored as 0, GraphicsSetting starts windowed; turning fullscreen on
			// in Settings and applying again gives the wide mode.
			PlayerPrefs.SetInt("fullscreen", 0);
			Host.LoadScene(() => new GameObject("Graphics").AddComponent<GraphicsSetting>());
			Host.Step(0.02f);
			ScreenIs(1024, 768, false);
			Settings.Instance.Fullscreen = true;
			GraphicsSetting.GetInstance().ApplySettings();
			ScreenIs(1440, 900, true);
			Assert.Empty(Host.Errors);
		}

		/// <summary>GraphicsSettingsNew, applied by the initializer a frame after the start: fullscreen keeps the
		/// desktop's own mode, unless the desktop is narrower than 4:3 (5:4), which gets the largest 4:3 mode within
		/// the limits; windowed always gets that 4:3 mode.</summary>
		[Fact]
		public void GraphicsSettingsInitializerAppliesTheDesktopOrTheCapped43Mode()
		{
			foreach (Resolution[] list in new[] { Wide, Square })
			{
				World.Fresh();
				Host.SetResolutions(list);
				Host.LoadScene(() =>
				{
					new GameObject("Graphics").AddComponent<GraphicsSettingsNew>();
					new GameObject("Init").AddComponent<GraphicsSettingsInitializer>();
				});
				// Nothing is applied during the load; the initializer acts a frame after the
				// start, hence the short run.
				Assert.False(Screen.fullScreen);
				World.Run(0.04f);
				// Wide keeps 1680×1050; Square's largest mode, 1280×1024, is 5:4, so the 4:3 mode
				// within the limits is used.
				if (list == Wide) ScreenIs(1680, 1050, true);
				else ScreenIs(1024, 768, true);
				Settings.Instance.Fullscreen = false;
				GraphicsSettingsNew.GetInstance().ApplySettings();
				ScreenIs(1024, 768, false);
				Assert.Empty(Host.Errors);
			}
		}

		/// <summary>On the Windows player an Alt key leaves fullscreen (the default of a new player) and hides the
		/// board; elsewhere the script turns itself off.</summary>
		[Fact]
		public void AltLeavesFullscreenAndHidesTheBoardOnlyOnWindows()
		{
			// Host.Platform is static and outlives the test, so it is saved here and restored in
			// finally.
			RuntimePlatform platform = Host.Platform;
			try
			{
				foreach (RuntimePlatform p in new[] { RuntimePlatform.LinuxPlayer, RuntimePlatform.WindowsPlayer })
				{
					World.Fresh();
					Host.Platform = p;
					Host.SetResolutions(Wide);
					Menu menu = BuildOptionsMenu();
					Host.LoadScene(() => new GameObject("AltTab").AddComponent<AltTabScript>().options = menu.options);
					World.Run(0.04f);
					EZHost.Click(menu.open);
					// The board is opened first, so the check on its visibility tells something.
					Host.PressKey("left alt");
					Host.Step(0.02f);

					bool windows = p == RuntimePlatform.WindowsPlayer;
					Assert.Equal(!windows, Settings.Instance.Fullscreen);
					Assert.Equal(!windows, menu.options.view.active);
					// On Linux the fullscreen 1680×1050 mode stays; on Windows, leaving fullscreen
					// gives the 1024×768 window.
					Assert.Equal(windows ? 1024 : 1680, Screen.width);
					Assert.Empty(Host.Errors);
				}
			}
			finally
			{
				Host.Platform = platform;
			}
		}

		/// <summary>The menu's music plays its clips in turn and starts again from the first.</summary>
		[Fact]
		public void MenuMusicPlaysItsClipsInTurnAndWraps()
		{
			World.Fresh();
			AudioMMManager audio = null;
			Host.LoadScene(() =>
			{
				audio = new GameObject("AudioMMManager").AddComponent<AudioMMManager>();
				audio.Music = new GameObject("Music").AddComponent<AudioSource>();
				// Two one-second clips: after 1.1 s the second clip plays, and after another
				// second the first plays again.
				audio.musics = new[] { new AudioClip("a", 1f), new AudioClip("b", 1f) };
			});
			Host.Step(0.02f);
			Assert.Equal("a", audio.Music.clip.name);
			World.Run(1.1f);
			Assert.Equal("b", audio.Music.clip.name);
			World.Run(1f);
			Assert.Equal("a", audio.Music.clip.name);
			Assert.True(audio.Music.isPlaying);
			Assert.Equal(0.5f, AudioListener.volume);
		}
	}
}
