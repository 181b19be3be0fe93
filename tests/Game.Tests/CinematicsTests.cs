/*
 * Tests that drive a four-step cut-scene through simulated time and check what is visible at each
 * moment: the diary page, its sound, the subtitle text, and the map request at the end. BuildIntro
 * loads a scene, hands the engine its steps in order and starts it, then each test advances the
 * world in chunks that fall just before or just after each step boundary. The second test also
 * checks how skipping behaves, both during a page's delay and during the subtitle.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>A cut-scene (CinematicsEngine) playing its steps: diary pages, subtitles, and the end.</summary>
	public class CinematicsTests
	{
		private class Intro
		{
			/// <summary>
			/// Set inside the LoadScene callback so the tests can reach the engine and the page
			/// sound afterwards.
			/// </summary>
			public CinematicsEngine engine;
			public AudioSource pageSound;
		}

		/// <summary>
		/// Each step gets its own GameObject; duration is how long the engine stays on that step
		/// before moving to the next.
		/// </summary>
		private static T Step<T>(string name, float duration) where T : AbstractCinematicsEvent
		{
			GameObject go = new GameObject(name);
			go.AddComponent<ManualTrigger>();
			T step = go.AddComponent<T>();
			step.duration = duration;
			return step;
		}

		private static ChangeDiary Page(string name, float duration, float delay, bool autoRemove)
		{
			ChangeDiary page = Step<ChangeDiary>(name, duration);
			page.diaryPrefab = Host.NewPrefab(name);
			page.diaryVisualDelay = delay;
			page.autoRemoveDiary = autoRemove;
			return page;
		}

		/// <summary>The intro scene: a diary page shown after 0.5 s (2 s), a subtitle (3 s), a second page that goes
		/// when its step ends (2 s), and the end (1 s), which asks for the map.</summary>
		private static Intro BuildIntro()
		{
			Intro intro = new Intro();
			Host.LoadScene(() =>
			{
				AudioMapManager audio = new GameObject("AudioMapManager").AddComponent<AudioMapManager>();
				audio.playAtStart = false;
				// The same source is kept in the Intro so the test can check that it plays when a
				// page appears.
				audio.dairyChange = intro.pageSound = new GameObject("PageSound").AddComponent<AudioSource>();
				audio.dairyChange.clip = new AudioClip("page", 0.5f);
				CinematicsEngine engine = intro.engine = new GameObject("Cinematics").AddComponent<CinematicsEngine>();
				engine.diaryPosition = new Vector3(1f, 2f, 3f);
				engine.subtitlesObject = new GameObject("Subtitles").AddComponent<SpriteText>();
				ChangeSubtitles words = Step<ChangeSubtitles>("Words", 3f);
				words.subtitlesKey = "key_great";
				engine.events = new AbstractCinematicsEvent[]
				{
					Page("Page1", 2f, 0.5f, false), words, Page("Page2", 2f, 0f, true), Step<FinishCinematics>("End", 1f)
				};
			});
			// Runs one frame of the loaded scene before the cut-scene starts.
			Host.Step(0.02f);
			intro.engine.StartCinematics();
			return intro;
		}

		private static string Diary(CinematicsEngine engine)
		{
			return engine.Diary == null ? null : engine.Diary.name;
		}

		[Fact]
		public void CinematicsPlaysItsStepsInOrderForTheirDurationsThenAsksForTheMap()
		{
			World.Fresh();
			Intro intro = BuildIntro();
			CinematicsEngine engine = intro.engine;

			// Page1 appears at 0.5 s, so nothing is shown at 0.3 s and it is shown at 0.8 s.
			World.Run(0.3f);
			Assert.Null(engine.Diary);
			World.Run(0.5f);
			Assert.Equal("Page1(Clone)", Diary(engine));
			Assert.Equal(new Vector3(1f, 2f, 3f), engine.Diary.transform.localPosition);
			Assert.True(intro.pageSound.isPlaying);
			Assert.Equal("", engine.subtitlesObject.Text);

			World.Run(2f);
			Assert.Equal("Great!", engine.subtitlesObject.Text);
			Assert.Equal("Page1(Clone)", Diary(engine));

			// At 5.8 s Page2 (started at 5.0 s) has replaced Page1, and the subtitle is cleared.
			World.Run(3f);
			Assert.Equal("", engine.subtitlesObject.Text);
			Assert.Equal("Page2(Clone)", Diary(engine));
			Assert.Null(GameObject.Find("Page1(Clone)"));

			// Page2 is removed at 7.0 s, and End ends at 8.0 s, so no map at 7.8 s, map at 8.3 s.
			World.Run(2f);
			Assert.Null(engine.Diary);
			Assert.Empty(Host.LevelsRequested);
			World.Run(0.5f);
			Assert.Equal(new[] { "Map" }, Host.LevelsRequested);
			Assert.Empty(Host.Errors);
		}

		/// <summary>Skip ends the step at hand (its subtitle cleared) and plays the last step for its whole duration;
		/// a page whose delay was still running appears all the same.</summary>
		[Fact]
		public void SkipEndsTheCurrentStepAndPlaysTheLastOneInFull()
		{
			World.Fresh();
			CinematicsEngine engine = BuildIntro().engine;
			// Skip at 0.2 s: Page1 still appears by 0.7 s, and End's 1 s runs out between 0.7 s
			// and 1.3 s.
			World.Run(0.2f);
			engine.SkipCinematics();
			World.Run(0.5f);
			Assert.Equal("Page1(Clone)", Diary(engine));
			Assert.Empty(Host.LevelsRequested);
			World.Run(0.6f);
			Assert.Equal(new[] { "Map" }, Host.LevelsRequested);

			World.Fresh();
			engine = BuildIntro().engine;
			// At 3 s the subtitle step is running; after skipping, the map comes between 0.9 s and
			// 1.1 s later.
			World.Run(3f);
			Assert.Equal("Great!", engine.subtitlesObject.Text);
			engine.SkipCinematics();
			Assert.Equal("", engine.subtitlesObject.Text);
			World.Run(0.9f);
			Assert.Empty(Host.LevelsRequested);
			World.Run(0.2f);
			Assert.Equal(new[] { "Map" }, Host.LevelsRequested);
			Assert.Empty(Host.Errors);
		}
	}
}
