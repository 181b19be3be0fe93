/*
 * Builds the map scenes out of bare components in code, setting each field as the inspector would,
 * then drives them through the test host and checks what the player sees and what gets saved.
 * BuildChapterMap runs a profile callback on SaveDataContainer first, then adds the audio,
 * MapManager with its replay board prefab, the GUI, the star counters and four caves. Each test
 * starts with World.Fresh and usually a profile, loads the built scene and runs the world briefly
 * so the components start. It then clicks caves, replay buttons and board buttons, and asserts on
 * the references the ChapterMap holder keeps. The bonus-map test reuses the same helpers but sets
 * its fields through reflection.
 */
using System;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The chapter map (entering, replaying, progress, days and expert stars), and the bonus maps.</summary>
	public class MapTests
	{
		/// <summary>
		/// References to the chapter map's objects that the assertions need. The per-chapter arrays
		/// have five slots and are indexed 1 to 4 by chapter number, so slot 0 is never filled.
		/// </summary>
		private class ChapterMap
		{
			public MapManager map;
			public SaveDataContainer save;
			public AudioSource music;
			public UIButton play;
			public readonly GameObject[] caves = new GameObject[5];
			public readonly PlayMakerFSM[] zooms = new PlayMakerFSM[5];
			public readonly ReplayChapterButton[] replays = new ReplayChapterButton[5];
			public readonly SpriteText[] daysLeft = new SpriteText[5];
			public readonly GameObject[] medals = new GameObject[5];
			public readonly SpriteText[] stars = new SpriteText[5];
			public SpriteText totalStars;
			public PackedSprite[] portraits;
		}

		/// <summary>
		/// Puts one component on a new GameObject of its own, so every call yields a separate
		/// object that GameObject.Find can reach by name; the parent is optional.
		/// </summary>
		private static T Add<T>(string name, GameObject parent = null) where T : Component
		{
			GameObject go = new GameObject(name);
			if (parent != null) go.transform.parent = parent.transform;
			return go.AddComponent<T>();
		}

		/// <summary>The replay question: a board whose OK and Cancel buttons raise ObjectClicked.</summary>
		private static GameObject ReplayBoardPrefab()
		{
			// The map instantiates this prefab, and Unity names the copy ReallyReplay(Clone);
			// BoardButton relies on that name and on the ReplayBoard child path built here.
			GameObject prefab = Host.NewPrefab("ReallyReplay");
			GameObject board = new GameObject("ReplayBoard");
			board.transform.parent = prefab.transform;
			foreach (string name in new[] { "@OKButton", "@CancelButton" })
			{
				UIButton button = OptionsTests.Control<UIButton>(name, board, null, "OnClick");
				button.scriptWithMethodToInvoke = button.gameObject.AddComponent<ObjectClickedScript>();
			}
			return prefab;
		}

		/// <summary>A cave on a map: clicking it (trigger 1) has the map enter it; hovering (trigger 2) only lights it.</summary>
		private static GameObject CaveButton(string name, MonoBehaviour map, string method)
		{
			// Both triggers go on the same object as the action; only the hover trigger's ID is
			// changed, and the click trigger keeps its default, which Open() reads.
			InvokeMethodAction enter = Add<InvokeMethodAction>(name);
			enter.OnScript = map;
			enter.OnMethodName = method;
			enter.gameObject.AddComponent<OnClickTrigger>();
			enter.gameObject.AddComponent<OnHoverTrigger>().triggerID = 2;
			return enter.gameObject;
		}

		/// <summary>
		/// Creates the objects the map's audio needs, with one 60-second music clip, plus a
		/// SaveGameManager. BuildChapterMap then looks up the music source by the name Music, so
		/// that name must stay.
		/// </summary>
		private static void MapAudio()
		{
			AudioMapManager audio = Add<AudioMapManager>("AudioMapManager");
			audio.Music = Add<AudioSource>("Music");
			audio.musics = new[] { new AudioClip("map", 60f) };
			audio.click = Add<AudioSource>("Click");
			audio.hover = Add<AudioSource>("Hover");
			Add<SaveGameManager>("SaveGameManager");
		}

		/// <summary>The chapter map's objects; the container holds the profile as the main menu loaded it.</summary>
		private static ChapterMap BuildChapterMap(Action<SaveDataContainer> profile)
		{
			ChapterMap m = new ChapterMap();
			// The profile callback fills the container before any other map object is created.
			m.save = Add<SaveDataContainer>("SaveDataContainer");
			m.save.gameObject.AddComponent<GameDataSaver>();
			profile(m.save);
			MapAudio();
			m.music = GameObject.Find("Music").audio;
			m.map = Add<MapManager>("MapManager");
			m.map.reallyReplayPrefab = ReplayBoardPrefab();
			CaveButtons caveButtons = Add<CaveButtons>("CaveButtons");
			GUIMapManager gui = Add<GUIMapManager>("GUIMapManager");
			gui.caveButtons = caveButtons;
			m.play = gui.playButton = Add<UIButton>("Play");
			gui.backButton = Add<UIButton>("Back");
			ExpertStarTotalCountManager total = Add<ExpertStarTotalCountManager>("ExpertStars");
			// The counters are stored zero-based (chapter i at index i - 1), while the map's other
			// arrays are indexed by chapter number.
			total.chapterCounters = new ExpertStarChapterCounter[4];
			total.progressBar = Add<UIProgressBar>("StarsBar");
			m.totalStars = total.starsCounterText = Add<SpriteText>("StarsTotal");
			// Rank thresholds: 27 stars lies between 10 and 40, so only portrait 1 is lit; 81
			// stars is past 40, the last threshold, so portrait 2 is lit.
			total.rankStarCounts = new[] { 0, 10, 40 };
			m.portraits = total.portraits = new PackedSprite[3];
			total.rankTexts = new SpriteText[3];
			for (int r = 0; r < 3; r++)
			{
				total.portraits[r] = Add<PackedSprite>("Portrait" + r);
				total.rankTexts[r] = Add<SpriteText>("Rank" + r);
				total.rankTexts[r].gameObject.AddComponent<MeshRenderer>();
			}
			for (int i = 1; i <= 4; i++)
			{
				// Clicking a cave calls GoToCave1 to GoToCave4 on MapManager, and each replay
				// object's child UIButton calls ReplayChapter1 to ReplayChapter4.
				m.caves[i] = CaveButton("Cave" + i, m.map, "GoToCave" + i);
				m.zooms[i] = Add<PlayMakerFSM>("Zoom" + i);
				m.replays[i] = Add<ReplayChapterButton>("Replay" + i);
				m.replays[i].chapterIndex = i;
				OptionsTests.Control<UIButton>("Button", m.replays[i].gameObject, m.map, "ReplayChapter" + i);
				CaveProgressNew progress = Add<CaveProgressNew>("Progress" + i);
				progress.chapterIndex = i;
				progress.expertBoard = new GameObject("ExpertBoard" + i);
				m.medals[i] = progress.medail = new GameObject("Medal" + i);
				m.daysLeft[i] = progress.numericProgress = Add<SpriteText>("DaysLeft" + i);
				ExpertStarChapterCounter counter = total.chapterCounters[i - 1] = Add<ExpertStarChapterCounter>("Stars" + i);
				counter.chapterIndex = i;
				m.stars[i] = counter.text = Add<SpriteText>("StarsText" + i);
			}
			// MapManager, CaveButtons and the GUI each have a separate field per chapter, so all
			// four chapters are set by hand; the first test expects GO_CAVE_GO to reach the zoom
			// FSM of the entered cave.
			m.map.fsm1 = m.zooms[1];
			m.map.fsm2 = m.zooms[2];
			m.map.fsm3 = m.zooms[3];
			m.map.fsm4 = m.zooms[4];
			caveButtons.caveButton1 = gui.caveButton1 = m.caves[1];
			caveButtons.caveButton2 = gui.caveButton2 = m.caves[2];
			caveButtons.caveButton3 = gui.caveButton3 = m.caves[3];
			caveButtons.caveButton4 = gui.caveButton4 = m.caves[4];
			gui.replayChapter1 = m.replays[1];
			gui.replayChapter2 = m.replays[2];
			gui.replayChapter3 = m.replays[3];
			gui.replayChapter4 = m.replays[4];
			return m;
		}

		/// <summary>
		/// Chapter 1 is finished in 30 days with 20 stars, and chapter 2 is open and 12 days into
		/// its run with 7 stars; caves 3 and 4 stay locked.
		/// </summary>
		private static void ChapterTwoInProgress(SaveDataContainer save)
		{
			save.lastCave = 2;
			save.InCave2 = true;
			save.cave1Finished = true;
			save.daysToFinishCave1 = 30;
			save.daysElapsedInCave2 = 12;
			save.expertStarsCave1 = 20;
			save.expertStarsCave2 = 7;
		}

		private static void Profile(string name)
		{
			SaveGameMaster.CreateProfile(name);
			SaveGameMaster.SetActiveProfile(name);
		}

		/// <summary>Sets a field as the inspector does, for the two bonus maps whose classes differ only in name.</summary>
		private static void Inspector(MonoBehaviour target, string field, object value)
		{
			// GetField finds public instance fields only; a misspelled name makes it return null,
			// and SetValue then throws a NullReferenceException.
			target.GetType().GetField(field).SetValue(target, value);
		}

		private static bool Open(GameObject cave)
		{
			// A locked cave keeps its click trigger, but the trigger is switched off.
			return !cave.GetComponent<OnClickTrigger>().deactivated;
		}

		private static UIButton BoardButton(string name)
		{
			// The path follows the hierarchy ReplayBoardPrefab builds under the instantiated copy;
			// if the board is not open, Find returns null and GetComponent then throws.
			return GameObject.Find("ReallyReplay(Clone)/ReplayBoard/" + name).GetComponent<UIButton>();
		}

		[Fact]
		public void MapShowsProgressReplayWipesTheChapterAndEnteringFadesAndLoadsTheCave()
		{
			World.Fresh();
			Profile("Ann");
			ChapterMap m = null;
			Host.LoadScene(() => m = BuildChapterMap(ChapterTwoInProgress));
			// Writing the profile to slot 0 now means the later reread must show the replay's
			// changes rather than this state.
			m.save.GetComponent<GameDataSaver>().Save("Ann", 0, "");
			World.Run(0.04f);

			// With lastCave 2, caves 1 and 2 are open and caves 3 and 4 are locked; only chapter 2
			// has a run, so only its replay button shows.
			Assert.Equal(new[] { true, true, false, false }, new[] { Open(m.caves[1]), Open(m.caves[2]), Open(m.caves[3]), Open(m.caves[4]) });
			Assert.Equal(new[] { false, true, false, false }, new[] { m.replays[1].gameObject.active, m.replays[2].gameObject.active, m.replays[3].gameObject.active, m.replays[4].gameObject.active });
			// Days left are 50 - 12 elapsed = 38. Chapter 1 finished in 30 days and shows its
			// medal; chapter 2 is unfinished, so it has no medal, and chapter 3 is locked, so its
			// days are hidden.
			Assert.Equal("38", m.daysLeft[2].Text);
			Assert.True(m.medals[1].active);
			Assert.False(m.medals[2].active || m.daysLeft[3].gameObject.active);
			Assert.Equal("7/20", m.stars[2].Text);
			// The total is 20 + 7 = 27, which lies between the thresholds 10 and 40, so portrait 1
			// is the one enabled.
			Assert.Equal("27/81", m.totalStars.Text);
			Assert.True(m.portraits[1].enabled && !m.portraits[0].enabled && !m.portraits[2].enabled);

			// While the question is open, the caves and the Play button are switched off.
			EZHost.Click(m.replays[2].GetComponentInChildren<UIButton>());
			Assert.False(Open(m.caves[1]));
			Assert.False(m.play.controlIsEnabled);
			EZHost.Click(BoardButton("@OKButton"));
			// Destroy takes effect at the end of a frame, so one step is needed before Find can
			// show the board is gone.
			Host.Step(0.02f);

			Assert.Null(GameObject.Find("ReallyReplay(Clone)"));
			Assert.True(Open(m.caves[1]) && m.play.controlIsEnabled);
			Assert.False(m.save.IsInCave(2));
			Assert.False(m.replays[2].gameObject.active);
			// With elapsed days reset to 0, days left are back to 50 and chapter 2 has 0 stars,
			// which leaves only chapter 1's 20 in the total.
			Assert.Equal("50", m.daysLeft[2].Text);
			Assert.Equal("0/20", m.stars[2].Text);
			Assert.Equal("20/81", m.totalStars.Text);
			// A second container loading slot 0 shows the replay was saved: chapter 2's run is
			// cleared, while chapter 1 keeps its stars.
			SaveDataContainer reread = Add<SaveDataContainer>("SaveDataContainer");
			reread.gameObject.AddComponent<GameDataSaver>().Load("Ann", 0, "");
			Assert.Equal(new[] { 0, 0 }, new[] { reread.daysElapsedInCave2, reread.expertStarsCave2 });
			Assert.False(reread.IsInCave(2));
			Assert.Equal(20, reread.expertStarsCave1);

			// Entering takes over half a second. After 0.5 s the zoom event has been sent and the
			// music has faded to about 0.6, but no level has been requested; after 1.1 s in all,
			// the Cave scene is requested.
			Host.Click(m.caves[1]);
			World.Run(0.5f);
			Assert.Contains("GO_CAVE_GO", m.zooms[1].Fsm.EventsSent);
			Assert.InRange(m.music.volume, 0.55f, 0.65f);
			Assert.Empty(Host.LevelsRequested);
			World.Run(0.6f);
			Assert.Equal(new[] { "Cave" }, Host.LevelsRequested);
			Assert.Empty(Host.Errors);
		}

		/// <summary>A chapter with a run in progress is entered through its saved game: the slot's scene is loaded and
		/// its values put back.</summary>
		[Fact]
		public void EnteringAChapterInProgressLoadsItsSavedGame()
		{
			World.Fresh();
			Profile("Ann");
			SaveGameManager cave = null;
			ChapterMap m = null;
			// Each load of a registered scene reruns its builder, so cave ends up as the
			// SaveGameManager of the last Cave2 load, which is the one that must report a restored
			// game.
			Host.RegisterScene("Cave2", () => cave = Add<SaveGameManager>("SaveGameManager"));
			Host.RegisterScene("Map", () => m = BuildChapterMap(ChapterTwoInProgress));
			Application.LoadLevel("Cave2");
			Host.Step(0.02f);
			// Saves chapter 2's game while the Cave2 scene is loaded, so the slot records that
			// scene.
			GameUtils.SaveGameChapter(2);
			Application.LoadLevel("Map");
			World.Run(0.04f);

			Host.Click(m.caves[2]);
			World.Run(1.1f);

			// Cave2 appears twice: once from the direct load above, and once through the saved
			// game after clicking cave 2.
			Assert.Equal(new[] { "Cave2", "Map", "Cave2" }, Host.LevelsRequested);
			Assert.True(cave.RestoredGame);
			Assert.Empty(Host.Errors);
		}

		/// <summary>Cancel closes the question and keeps the chapter; the map's controls come back, and a locked chapter
		/// stays locked.</summary>
		[Fact]
		public void CancelledReplayKeepsTheChapterAndLockedCavesStayLocked()
		{
			World.Fresh();
			Profile("Ann");
			ChapterMap m = null;
			Host.LoadScene(() => m = BuildChapterMap(ChapterTwoInProgress));
			World.Run(0.04f);

			EZHost.Click(m.replays[2].GetComponentInChildren<UIButton>());
			// The question also takes the replay button itself out of play.
			Assert.False(m.replays[2].GetComponentInChildren<UIButton>().controlIsEnabled);
			EZHost.Click(BoardButton("@CancelButton"));
			Host.Step(0.02f);

			Assert.Null(GameObject.Find("ReallyReplay(Clone)"));
			Assert.True(m.save.IsInCave(2));
			// Cancel leaves the 12 elapsed days untouched.
			Assert.Equal(12, m.save.DaysElapsedInCave(2));
			Assert.True(m.replays[2].gameObject.active && m.replays[2].GetComponentInChildren<UIButton>().controlIsEnabled);
			Assert.True(Open(m.caves[2]));
			Assert.False(Open(m.caves[3]));
			Assert.Empty(Host.Errors);
		}

		/// <summary>Days left never go below 0; the medal needs the chapter finished within 50 days; a chapter's stars are
		/// capped at its maximum and the total at the reachable count; the last rank has no upper bound.</summary>
		[Fact]
		public void DaysStarsAndMedalsAreCappedAndTheMedalNeedsFiftyDaysAtMost()
		{
			World.Fresh();
			Profile("Ann");
			ChapterMap m = null;
			Host.LoadScene(() => m = BuildChapterMap(save =>
			{
				// Chapter 4 has run 62 days, past the 50 allowed; chapter 2 finished in exactly 50
				// and chapter 3 in 51. Cave 1 holds 25 stars, more than a chapter's 20.
				save.lastCave = 4;
				save.cave2Finished = true;
				save.daysToFinishCave2 = 50;
				save.cave3Finished = true;
				save.daysToFinishCave3 = 51;
				save.InCave4 = true;
				save.daysElapsedInCave4 = 62;
				save.expertStarsCave1 = 25;
				save.expertStarsCave2 = 20;
				save.expertStarsCave3 = 20;
				save.expertStarsCave4 = 20;
				save.expertStarsCaveBonus1 = 1;
			}));
			World.Run(0.04f);

			// 50 - 62 would give -12; the display stops at 0.
			Assert.Equal("0", m.daysLeft[4].Text);
			Assert.True(m.medals[2].active);
			Assert.False(m.medals[3].active);
			// A finished chapter without a medal still shows its day counter.
			Assert.True(m.daysLeft[3].gameObject.active);
			// The 25 stars display as 20/20. Uncapped, the stars sum to 25 + 20 + 20 + 20 + 1 =
			// 86, yet the total shows 81/81, and 81 is past the last threshold 40, so portrait 2
			// is lit.
			Assert.Equal("20/20", m.stars[1].Text);
			Assert.Equal("81/81", m.totalStars.Text);
			Assert.True(m.portraits[2].enabled && !m.portraits[1].enabled);
			Assert.Empty(Host.Errors);
		}

		/// <summary>The cheat, once activated, opens and finishes every chapter on F1 (a finished one keeps its days) and
		/// the map redraws; before that F1 does nothing.</summary>
		[Fact]
		public void OpenCavesCheatOpensAndFinishesEveryChapterOnlyWhenActivated()
		{
			World.Fresh();
			Profile("Ann");
			ChapterMap m = null;
			OpenCavesCheat cheat = null;
			Host.LoadScene(() =>
			{
				m = BuildChapterMap(ChapterTwoInProgress);
				cheat = Add<OpenCavesCheat>("Cheats");
			});
			World.Run(0.04f);
			// Before activation the key is ignored, so cave 4 stays locked.
			Host.PressKey("f1");
			Host.Step(0.02f);
			Assert.False(Open(m.caves[4]));

			cheat.Activated = true;
			Host.PressKey("f1");
			Host.Step(0.02f);

			Assert.Equal(4, m.save.LastCave);
			Assert.True(Open(m.caves[3]) && Open(m.caves[4]));
			Assert.True(m.medals[3].active && m.medals[4].active);
			// Chapter 1 finished earlier in 30 days and keeps that count; chapters 2 and 4,
			// finished by the key press, get 1 day.
			Assert.Equal(new[] { 30, 1, 1 }, new[] { m.save.DaysToFinishCave(1), m.save.DaysToFinishCave(2), m.save.DaysToFinishCave(4) });
			Assert.Empty(Host.Errors);
		}

		/// <summary>The old progress bars: the chapter's progress fills up and the expert bar drains to the share of the
		/// 50 days left; a locked chapter's bars are hidden.</summary>
		[Fact]
		public void CaveProgressBarsFillFromTheSavedProgressAndHideForLockedChapters()
		{
			World.Fresh();
			CaveProgress open = null, locked = null;
			Host.LoadScene(() =>
			{
				Add<SaveGameManager>("SaveGameManager");
				SaveDataContainer save = Add<SaveDataContainer>("SaveDataContainer");
				// This scene has no map objects: only the save data and two bar sets, one for the
				// open chapter 2 and one for the locked chapter 3.
				ChapterTwoInProgress(save);
				save.progressInCave2 = 0.5f;
				foreach (int i in new[] { 2, 3 })
				{
					CaveProgress bars = Add<CaveProgress>("Bars" + i);
					bars.chapterIndex = i;
					bars.caveProgress = Add<ProgressBarFiller>("Progress" + i);
					bars.expertProgress = Add<ProgressBarFiller>("Expert" + i);
					if (i == 2) open = bars;
					else locked = bars;
				}
			});
			// The fillers move toward their values over time, so two seconds are run before the
			// values are read.
			World.Run(2f);

			Assert.Equal(0.5f, open.caveProgress.ActualValue, 3);
			// The expert bar shows the share of days left: (50 - 12) / 50 = 0.76.
			Assert.Equal(0.76f, open.expertProgress.ActualValue, 3);
			Assert.True(open.caveProgress.gameObject.active);
			Assert.False(locked.caveProgress.gameObject.active || locked.expertProgress.gameObject.active);
			Assert.Empty(Host.Errors);
		}

		/// <summary>The bonus maps (free: caves 11-14, unlimited: 21-24): a cave not in progress is entered by loading its
		/// scene; the replay question takes every control away and Cancel gives them all back, all four caves open; a
		/// day counter shows its cave's stored days. (No run of caves 11-24 is known to SaveDataContainer, so their
		/// replay buttons stay hidden: the question is asked here as the button would ask it.)</summary>
		[Fact]
		public void BonusMapsEnterTheirCavesAndTheReplayQuestionTakesThenGivesBackEveryControl()
		{
			// The whole scene is built and checked twice, once for each bonus map, each time after
			// World.Fresh.
			foreach (bool unlimited in new[] { false, true })
			{
				World.Fresh();
				// This digit picks the method names: the free map's methods end in 11 to 14 and
				// the unlimited map's in 21 to 24.
				string first = unlimited ? "2" : "1";
				MonoBehaviour map = null;
				UIButton back = null;
				GameObject[] caves = new GameObject[4];
				SpriteText days = null;
				Host.LoadScene(() =>
				{
					// 101 is the caveIndex the day counter gets below, so it should display these
					// 5 days.
					Add<SaveDataContainer>("SaveDataContainer").daysElapsedInCave101 = 5;
					MapAudio();
					map = unlimited ? (MonoBehaviour)Add<MapUnlimitedManager>("Map") : Add<MapFreeManager>("Map");
					Inspector(map, "reallyReplayPrefab", ReplayBoardPrefab());
					MonoBehaviour gui = unlimited ? (MonoBehaviour)Add<GUIMapUnlimitedManager>("GUI") : Add<GUIMapFreeManager>("GUI");
					Inspector(gui, "backButton", back = Add<UIButton>("Back"));
					for (int i = 0; i < 4; i++)
					{
						caves[i] = CaveButton("Cave" + i, map, "GoToCave" + first + (i + 1));
						// Every cave starts deactivated, so the later Open check shows that the
						// map itself switched them on.
						caves[i].GetComponent<OnClickTrigger>().deactivated = true;
						MonoBehaviour replay = unlimited ? (MonoBehaviour)Add<ReplayUnlimitedCaveButton>("Replay" + i) : Add<ReplayFreeCaveButton>("Replay" + i);
						OptionsTests.Control<UIButton>("Button", replay.gameObject, map, "ReplayCave" + first + (i + 1));
						Inspector(gui, "replayCave" + first + (i + 1), replay);
						Inspector(gui, "caveButton" + (i + 1), caves[i]);
					}
					MonoBehaviour counter = unlimited ? (MonoBehaviour)Add<CaveUnlimitedDayCounter>("Days") : Add<CaveDayCounter>("Days");
					Inspector(counter, "caveIndex", 101);
					Inspector(counter, "numberText", days = Add<SpriteText>("DaysText"));
				});
				World.Run(0.04f);
				Assert.Equal("5", days.Text);
				// GameObject.Find skips inactive objects, so a null result means the replay
				// buttons were hidden.
				Assert.Null(GameObject.Find("Replay1"));

				// Calls the map's replay method directly, the way the hidden button would.
				map.SendMessage("ReplayCave" + first + "2");
				Assert.False(back.controlIsEnabled);
				EZHost.Click(BoardButton("@CancelButton"));
				Assert.True(back.controlIsEnabled);
				Assert.True(Open(caves[0]) && Open(caves[3]));

				// Cave 12 or 22 has no run in progress, so clicking it requests its scene
				// directly.
				Host.Click(caves[1]);
				Host.Step(0.02f);
				Assert.Equal(new[] { unlimited ? "Cave2Unlimited" : "Cave2Free" }, Host.LevelsRequested);
				Assert.Empty(Host.Errors);
			}
		}
	}
}
