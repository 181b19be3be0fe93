/*
 * Tests how the jewellery and school swap managers switch the enabled cameras, send events to
 * their FSMs and raise their own events, and how a cave object swapped to the GUI is reparented.
 * NewGame builds each scene through Cave.NewGame, with a setup delegate that gives each swap
 * manager one FSM, gives the school a single lecture pool and builds an income-coin prefab. The
 * fields jeweleryFsm, schoolFsm and coinPrefab are set inside that delegate and read by the tests
 * afterwards. Cameras condenses a whole camera swap into one string, so a single assertion can
 * check it, and NightOf drives a given day to nightfall.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The views (CaveJewelerySwapManager, CaveSchoolSwapManager, SchoolButton,
	/// SwapFromCaveToGUIAction).</summary>
	public class ViewsTests
	{
		/// <summary>
		/// Set inside NewGame's setup delegate; tests read the last entry of EventsSent to tell
		/// which way a swap went.
		/// </summary>
		private PlayMakerFSM jeweleryFsm, schoolFsm;
		private Transform coinPrefab;

		/// <summary>A new game whose swap managers tell an FSM each, whose school has a lecture pool with nothing left to
		/// teach, and an income coin's prefab.</summary>
		private Cave NewGame(System.Action<Cave> more = null)
		{
			return Cave.NewGame(delegate(Cave cave)
			{
				CaveJewelerySwapManager jewelery = Find<CaveJewelerySwapManager>();
				jewelery.fsms = new[] { jeweleryFsm = new GameObject("JeweleryFsm").AddComponent<PlayMakerFSM>() };
				jewelery.giftGemType = GEM_TYPE.GEM_2B;
				CaveSchoolSwapManager school = Find<CaveSchoolSwapManager>();
				school.fsms = new[] { schoolFsm = new GameObject("SchoolFsm").AddComponent<PlayMakerFSM>() };
				// The only matter is an empty child, so the school test expects noLecturesText to
				// be shown after a launch.
				school.school.matters = new[] { Cave.Child(school.school.transform, "Lectures").AddComponent<SubjectMatter>() };
				GameObject coin = Host.NewPrefab("IncomeCoin");
				coin.AddComponent<SphereCollider>();
				coin.AddComponent<Rigidbody>();
				IncomeCoin income = coin.AddComponent<IncomeCoin>();
				// The coin gets its own FSM so a test can check whether COIN_CATCHED was sent to
				// that coin.
				income.fsm = coin.AddComponent<PlayMakerFSM>();
				coinPrefab = coin.transform;
				// The caller's setup runs after the defaults, so it can override them, as the
				// postponement test does with firstSchoolDay = 14.
				if (more != null)
				{
					more(cave);
				}
			});
		}

		private static T Find<T>() where T : Component
		{
			return (T)Object.FindObjectOfType(typeof(T));
		}

		/// <summary>Which of the cave, night, GUI, jewellery and school cameras are on, and the camera EZ GUI uses.</summary>
		private static string Cameras()
		{
			ObjectManager o = Managers.Objects;
			string on = "";
			// The fixed order gives a fixed string: after a return to the cave it reads
			// "CaveCamera NightCamera GUICamera / GUICamera".
			foreach (Camera camera in new[] { o.CaveCamera, o.NightCamera, o.GUICamera, o.JeweleryCamera, o.SchoolCamera })
			{
				on += camera.enabled ? camera.name + " " : "";
			}
			// After the slash comes the name of the first camera in UIManager's uiCameras list.
			return on + "/ " + UIManager.instance.uiCameras[0].camera.name;
		}

		[Fact]
		public void TheJeweleryAndBackSwapCamerasTellTheFsmsGiveTheFirstVisitsGemsAndCountTheCoins()
		{
			NewGame();
			CaveJewelerySwapManager swap = Managers.Objects.CaveJewelerySwapManager;
			List<bool> swaps = new List<bool>();
			// Each Swap call appends the flag it was raised with; jewellery, cave, jewellery is
			// expected to give false, true, false.
			swap.Swap += swaps.Add;
			Transform[] coins = { PoolManager.Pools["Misc"].Spawn(coinPrefab), PoolManager.Pools["Misc"].Spawn(coinPrefab) };
			// Only this coin, moved to y = -25, is expected to receive COIN_CATCHED on the way
			// back to the cave.
			coins[1].position = new Vector3(0, -25, 0);

			swap.SwapToJewelery();
			Assert.Equal("JeweleryCamera / JeweleryCamera", Cameras());
			Assert.Equal("GOING_TO_JEWELERY", jeweleryFsm.Fsm.EventsSent[jeweleryFsm.Fsm.EventsSent.Count - 1]);
			// The first visit puts 3 gems of the gift type into the first cave chest.
			Assert.Equal(3, Managers.Objects.ChestManager.GetAllCaveChests()[0].GetComponent<Chest>().GetGemCount(GEM_TYPE.GEM_2B));
			Assert.True(Managers.Audio.Fire.isPlaying);
			Assert.Equal(2, swap.CountIncomeCoinsInBasket());

			swap.SwapToCave();
			Assert.Equal("CaveCamera NightCamera GUICamera / GUICamera", Cameras());
			Assert.Equal("GOING_TO_CAVE", jeweleryFsm.Fsm.EventsSent[jeweleryFsm.Fsm.EventsSent.Count - 1]);
			Assert.DoesNotContain("COIN_CATCHED", coins[0].GetComponent<IncomeCoin>().fsm.Fsm.EventsSent);
			Assert.Contains("COIN_CATCHED", coins[1].GetComponent<IncomeCoin>().fsm.Fsm.EventsSent);
			Assert.False(Managers.Audio.Fire.isPlaying);
			PoolManager.Pools["Misc"].Despawn(coins[1]);
			// Despawning one of the two spawned coins drops the count from 2 to 1.
			Assert.Equal(1, swap.CountIncomeCoinsInBasket());

			swap.SwapToJewelery();
			// The overall count is still 3 after a second visit, so the gift is given only once.
			Assert.Equal(3, Managers.Objects.ChestManager.GetOverallCollectedGemCount());
			Assert.Equal(new[] { false, true, false }, swaps);
			Assert.Empty(Host.Errors);
		}

		/// <summary>Sets the day, lets it run and starts the night with the button; a frame later the night has started.</summary>
		private static void NightOf(Cave c, int day)
		{
			c.StartDay();
			c.DayCounter.Day = day;
			EZHost.Click(c.StartNightButton.GetComponent<UIButton>());
			// 0.1 s is five 20 ms frames, which is enough time for the night to start.
			World.Run(0.1f);
		}

		[Fact]
		public void TheSundaySchoolLaunchesAtNightfallFromDaySevenAndTheSchoolButtonGoesThereAndBack()
		{
			Cave c = NewGame();
			CaveSchoolSwapManager swap = Managers.Objects.CaveSchoolSwapManager;
			List<int> launches = new List<int>();
			swap.SchoolIsAboutToLaunch += launches.Add;
			// Turned off first, so the assertion below shows that launching the school turns the
			// shop back on.
			Managers.Player.ShopEnabled = false;

			NightOf(c, 7);
			Assert.Equal(new[] { 0 }, launches);
			Assert.Equal("SchoolCamera / SchoolCamera", Cameras());
			Assert.Equal("GOING_TO_SCHOOL", schoolFsm.Fsm.EventsSent[schoolFsm.Fsm.EventsSent.Count - 1]);
			// The launch advances Lecture from 0 to 1.
			Assert.Equal(1, swap.school.Lecture);
			Assert.True(swap.school.noLecturesText.active);
			Assert.True(Managers.Player.ShopEnabled);
			Assert.True(Managers.Gui.shopButton.active);

			swap.SwapToCave();
			Assert.Equal("CaveCamera NightCamera GUICamera / GUICamera", Cameras());
			Assert.Equal("GOING_TO_CAVE", schoolFsm.Fsm.EventsSent[schoolFsm.Fsm.EventsSent.Count - 1]);
			// The shop button reopens the school without advancing Lecture.
			EZHost.Click(Managers.Gui.shopButton.GetComponent<UIButton>());
			Assert.Equal("SchoolCamera / SchoolCamera", Cameras());
			Assert.Equal(1, swap.school.Lecture);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void SchoolWaitsForItsFirstDayAndASundayAndAPostponementHoldsItOneWeek()
		{
			Cave c = NewGame(cave => Find<CaveSchoolSwapManager>().firstSchoolDay = 14);
			CaveSchoolSwapManager swap = Managers.Objects.CaveSchoolSwapManager;
			List<int> launches = new List<int>();
			swap.SchoolIsAboutToLaunch += launches.Add;
			// This handler is subscribed after launches.Add, so on the first launch Count is
			// already 1 and that launch is postponed.
			swap.SchoolIsAboutToLaunch += delegate { swap.PostponeSchool(launches.Count == 1); };

			NightOf(c, 7);
			NightOf(c, 13);
			Assert.Empty(launches);
			NightOf(c, 14);
			Assert.Single(launches);
			Assert.DoesNotContain("GOING_TO_SCHOOL", schoolFsm.Fsm.EventsSent);
			// The postponed launch on day 14 sent no GOING_TO_SCHOOL and left Lecture at 0; the
			// launch is held until day 21.
			Assert.Equal(0, swap.school.Lecture);
			NightOf(c, 21);
			Assert.Equal(2, launches.Count);
			Assert.Equal("SchoolCamera / SchoolCamera", Cameras());
			Assert.Equal(1, swap.school.Lecture);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void ACaveObjectSwappedToTheGuiTakesItsPlaceThere()
		{
			Cave c = NewGame();
			GameObject gem = Cave.Child(Managers.Objects.Cave.transform, "Gem");
			gem.AddComponent<ManualTrigger>();
			gem.AddComponent<SwapFromCaveToGUIAction>();
			gem.transform.position = new Vector3(60, 4, 2);

			gem.GetComponent<ManualTrigger>().SendTriggerOnManually();
			Assert.Same(c.Gui.transform, gem.transform.parent);
			// Starting from (60, 4, 2), the gem ends at (10, 7, 0) under the GUI, and the
			// trigger-off below leaves it there.
			Assert.Equal(new Vector3(10, 7, 0), gem.transform.position);
			gem.GetComponent<ManualTrigger>().SendTriggerOffManually();
			Assert.Equal(new Vector3(10, 7, 0), gem.transform.position);
		}
	}
}
