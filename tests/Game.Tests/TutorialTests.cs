/*
 * Tests the tutorial steps and the reminders. Each test builds its steps or reminders on their own
 * objects inside a chapter's creation delegate, then drives the game through Managers and the
 * quest manager. Step, Reminder and Pauser attach a component and give it blank prefabs for
 * whatever it shows. Shown reads back the first child a step made, and Arrows gathers every shown
 * arrow by name. Press and Ok click a UIButton and then run the world for 0.1 s, so each check
 * after them sees the frames that follow the click.
 */
using System;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The tutorial's steps queued by TutorialManager, the skip board, the
	/// steps saved with the game, and the reminders' arrows.</summary>
	public class TutorialTests
	{
		/// <summary>
		/// This relies on the initial tutorial being a direct child of the object that holds the
		/// TutorialManager; Step puts every new step under that same object.
		/// </summary>
		private static TutorialManager Manager(Cave cave)
		{
			return cave.InitialTutorial.transform.parent.GetComponent<TutorialManager>();
		}

		/// <summary>A step on its own object under the TutorialManager; its arrow or board is a blank prefab.</summary>
		private static T Step<T>(Cave cave, string name) where T : AbstractTutorial
		{
			// Each step gets a fresh child named after it. The prefab names below, the name plus
			// Arrow or Board, give the clone names the tests look for, such as
			// StartDayArrow(Clone).
			T step = Cave.Child(Manager(cave).transform, name).AddComponent<T>();
			ArrowTutorial arrow = step as ArrowTutorial;
			// Each type test is done on its own, so a step that is neither an ArrowTutorial nor an
			// InfoTutorial gets no arrow and no board here.
			if (arrow != null)
			{
				arrow.arrowPrefab = Host.NewPrefab(name + "Arrow");
			}
			InfoTutorial info = step as InfoTutorial;
			if (info != null)
			{
				// The board has an @OKButton child, which Ok later finds and presses.
				info.boardPrefab = Cave.Dialog(name + "Board", null, "@OKButton");
			}
			// GetField on typeof(T) finds only a public field named arrowTextPrefab. For step
			// types without one it returns null, and nothing is set. When the field is there, it
			// gets a second prefab named the same as the arrow.
			System.Reflection.FieldInfo text = typeof(T).GetField("arrowTextPrefab");
			if (text != null)
			{
				text.SetValue(step, Host.NewPrefab(name + "Arrow"));
			}
			return step;
		}

		/// <summary>The step's pauser (a trigger the scene's pause listens to), under it.</summary>
		private static Pauser Pauser(Component step)
		{
			// The ManualTrigger and the Pauser share one child of the step. The returned Pauser is
			// the object the tests read Paused from.
			return Cave.Child(step.transform, "Pauser").AddComponent<ManualTrigger>().gameObject.AddComponent<Pauser>();
		}

		/// <summary>A new first chapter whose day lasts long; more adds the steps.</summary>
		private static Cave LongDays(Action<Cave> more)
		{
			return ExpertStarsTests.NewChapter(delegate(Cave cave)
			{
				// A single 600 s day length keeps night away while the tests wait many seconds by
				// day.
				cave.Clock.dayTimes = new float[] { 600f };
				// The caller's setup runs inside the same creation delegate, after the day length
				// is set.
				more(cave);
			}, 3);
		}

		/// <summary>The arrow or board the step shows (made under it), or null.</summary>
		private static GameObject Shown(Component step)
		{
			// Only child 0 is read. A step with no children gives null. For a step that also holds
			// a Pauser made before its arrow, child 0 is that Pauser, so such tests find their
			// arrows by name instead.
			return step.transform.childCount == 0 ? null : step.transform.GetChild(0).gameObject;
		}

		private static void Press(Component control)
		{
			// The click goes through EZHost on the object's UIButton. Then 0.1 s of world time
			// passes, so the button's invoked method and its follow-up frames have run before the
			// caller checks anything.
			EZHost.Click(control.GetComponent<UIButton>());
			World.Run(0.1f);
		}

		private static void Ok(InfoTutorial board)
		{
			// The OK button is found by the @OKButton name Step gave the board. If the step shows
			// nothing, Shown returns null and this throws.
			Press(Shown(board).transform.Find("@OKButton"));
		}

		private static QuestManager Quests
		{
			get { return Managers.Objects.QuestManager; }
		}

		/// <summary>The first quest's briefing shows these steps when it is done (its trigger invokes their Show).</summary>
		private static void OnBriefingDone(params MonoBehaviour[] steps)
		{
			// The first quest in the QuestManager's list gets a ManualTrigger named briefingDone
			// and one InvokeMethodAction for each step, added in the order given. Each action
			// calls Show on its step, so StartDay is queued before BuyDragon.
			GameObject quest = ((QuestManager)UnityEngine.Object.FindObjectOfType(typeof(QuestManager))).quests[0].gameObject;
			quest.AddComponent<ManualTrigger>().triggerName = "briefingDone";
			foreach (MonoBehaviour step in steps)
			{
				InvokeMethodAction show = quest.AddComponent<InvokeMethodAction>();
				show.OnScript = step;
				show.OnMethodName = "Show";
			}
		}

		/// <summary>The opening as the first chapter's scene holds it: the welcome board as the initial board, then the
		/// first quest's briefing showing the start-day arrow and the buy-dragon arrow (its tab sells nests), and the skip
		/// button.</summary>
		private class Opening
		{
			public Cave Cave;
			public WelcomeBoard Welcome;
			public StartDayArrowTutorial StartDay;
			public BuyDragonTutorial BuyDragon;
			public UIButton Skip;

			public Opening()
			{
				// All wiring happens in NewChapter's delegate. The welcome step becomes the
				// manager's initial board. The first dragon tab invokes its buy button's OnClick,
				// and that button sells the nest prefab, which is made a BuyableItem here.
				Cave = ExpertStarsTests.NewChapter(delegate(Cave c)
				{
					Welcome = Step<WelcomeBoard>(c, "Welcome");
					Manager(c).initialBoard = Welcome;
					StartDay = Step<StartDayArrowTutorial>(c, "StartDay");
					BuyDragon = Step<BuyDragonTutorial>(c, "BuyDragon");
					GUIManager gui = c.ManagersObject.GetComponent<GUIManager>();
					BuyDragon.panelManager = Cave.Child(c.Gui.transform, "Panels").AddComponent<UIPanelManager>();
					BuyDragon.panelWithDragon = gui.panelDragons;
					BuyDragon.dragonBuyButton = gui.buyDragon1Button;
					gui.buyDragon1Button.tabButton.scriptWithMethodToInvoke = gui.buyDragon1Button;
					gui.buyDragon1Button.tabButton.methodToInvoke = "OnClick";
					gui.buyDragon1Button.gameObject.AddComponent<BuyDragonButton>().nestPrefab = c.NestPrefab;
					c.NestPrefab.AddComponent<BuyableItem>();
					// The 100 money is in place before the tab press that the arrow test expects
					// to start a purchase.
					c.ManagersObject.GetComponent<PlayerManager>().Money = 100;
					OnBriefingDone(StartDay, BuyDragon);
					// The skip button invokes SkipButton.OnClick on its own object, which is how
					// Press(o.Skip) brings up the skip board.
					Skip = Cave.Child(c.Gui.transform, "SkipButton").AddComponent<UIButton>();
					Skip.scriptWithMethodToInvoke = Skip.gameObject.AddComponent<SkipButton>();
					Skip.methodToInvoke = "OnClick";
				}, 3, 3);
			}

			/// <summary>OK on the welcome board, then the first quest's briefing done (as its OK button tells the quests).</summary>
			public void Brief()
			{
				Ok(Welcome);
				// The briefing is ended straight through QuestManager. The run after it gives the
				// briefingDone trigger time to call Show on the queued steps.
				Quests.TriggerQuestBriefingDone();
				World.Run(0.1f);
			}
		}

		[Fact]
		public void ANewGamesWelcomeBoardShowsAfterStartTutorialAndItsOkStartsTheFirstQuest()
		{
			Opening o = new Opening();
			GameObject board = Shown(o.Welcome);
			// Step named the welcome prefab WelcomeBoard, so its clone carries that name plus
			// (Clone).
			Assert.Equal("WelcomeBoard(Clone)", board.name);
			Assert.True(Managers.Audio.ShowBoard.isPlaying);
			Assert.Same(Managers.Audio.ButtonClick, board.transform.Find("@OKButton").GetComponent<UIButton>().soundOnClick);
			// The quest index is -1 before the welcome OK and 0 after it, so that OK is what
			// starts the first quest.
			Assert.Equal(-1, Quests.ActualQuestIndex);

			Ok(o.Welcome);
			Assert.Null(Shown(o.Welcome));
			Assert.Equal(0, Quests.ActualQuestIndex);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void TwoArrowStepsQueuedAtOnceShowOneAfterTheOtherEachEndingOnItsAction()
		{
			Opening o = new Opening();
			o.Brief();
			// Of the two queued arrows, only the first shows. While it does, the GUI as a whole is
			// disabled but the start-day button stays enabled.
			Assert.Equal("StartDayArrow(Clone)", Shown(o.StartDay).name);
			Assert.Null(Shown(o.BuyDragon));
			Assert.False(Managers.Gui.IsGUIEnabled);
			Assert.False(Managers.Gui.clockButton.controlIsEnabled);
			Assert.True(Managers.Gui.startDayButton.controlIsEnabled);

			Press(o.Cave.StartDayButton);
			Assert.True(o.Cave.Game.IsDay);
			Assert.Null(Shown(o.StartDay));
			Assert.NotNull(Shown(o.BuyDragon));
			Assert.True(Managers.Gui.IsGUIEnabled);
			// The dragon panel is not in at once when the buy-dragon arrow appears; it is in 0.5 s
			// later, and by then the GUI is disabled again.
			Assert.False(Managers.Gui.panelDragons.IsIn);
			World.Run(0.5f);
			Assert.True(Managers.Gui.panelDragons.IsIn);
			Assert.False(Managers.Gui.IsGUIEnabled);
			// Of the two tabs checked, only the dragon tab the arrow points at keeps a collider
			// with a size.
			Assert.NotEqual(Vector3.zero, Managers.Gui.buyDragon1Button.tabButton.GetComponent<BoxCollider>().size);
			Assert.Equal(Vector3.zero, Managers.Gui.buyChestButton.tabButton.GetComponent<BoxCollider>().size);

			Press(Managers.Gui.buyDragon1Button.tabButton);
			Assert.True(Managers.Objects.BuyingManager.IsBuying);
			Assert.Null(Shown(o.BuyDragon));
			Assert.True(Managers.Gui.IsGUIEnabled);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void TheSkipBoardsOkEndsTheStepShownAndNoFurtherStepShowsWhileCancelKeepsTheTutorial()
		{
			Opening o = new Opening();
			o.Brief();
			// Skip is pressed twice in a row, yet only one skip board is found under the
			// TutorialManager.
			Press(o.Skip);
			Press(o.Skip);
			Assert.True(Managers.Audio.ShowBoard.isPlaying);
			GameObject board = GameObject.Find("SkipTutorialBoard(Clone)");
			Assert.Equal(new Vector3(0, 0, -3), board.transform.localPosition);
			Assert.Equal(1, Array.FindAll(Managers.Objects.TutorialManager.GetComponentsInChildren<Transform>(), t => t.name == "SkipTutorialBoard(Clone)").Length);

			// The board's buttons are found under its inner SkipTutorialBoard child. Cancel
			// removes the board and leaves the start-day arrow and the tutorial as they were.
			Press(board.transform.Find("SkipTutorialBoard/CancelButton"));
			Assert.Null(GameObject.Find("SkipTutorialBoard(Clone)"));
			Assert.NotNull(Shown(o.StartDay));
			Assert.False(Managers.Objects.TutorialManager.Skipped);

			Press(o.Skip);
			// OK marks the tutorial skipped and ends the arrow that was showing. The buy-dragon
			// step queued after it never shows, even a second later.
			Press(GameObject.Find("SkipTutorialBoard(Clone)").transform.Find("SkipTutorialBoard/OKButton"));
			Assert.True(Managers.Objects.TutorialManager.Skipped);
			Assert.Null(GameObject.Find("SkipTutorialBoard(Clone)"));
			Assert.Null(Shown(o.StartDay));
			Assert.True(Managers.Gui.IsGUIEnabled);
			World.Run(1f);
			Assert.Null(Shown(o.BuyDragon));

			// After the skip, calling Show directly still shows nothing.
			o.StartDay.Show();
			World.Run(0.1f);
			Assert.Null(Shown(o.StartDay));
			Assert.Empty(Host.Errors);
		}

		/// <summary>
		/// After either swap, 0.4 s of world time passes before the caller goes on.
		/// </summary>
		private static void Swap(bool toJewelery)
		{
			if (toJewelery)
			{
				Managers.Objects.CaveJewelerySwapManager.SwapToJewelery();
			}
			else
			{
				Managers.Objects.CaveJewelerySwapManager.SwapToCave();
			}
			World.Run(0.4f);
		}

		[Fact]
		public void SavedStepsShowTheirArrowsOnTheirConditionAndOnceDoneHookNothingAfterALoadAndTheJeweleryWelcomeShowsOnce()
		{
			ChefTutorial chefStep = null;
			CollectEssenceTutorial essenceStep = null;
			WelcomeJewelery welcome = null;
			Cave c = LongDays(delegate(Cave cave)
			{
				Heroes.Add(cave);
				chefStep = Step<ChefTutorial>(cave, "ChefTutorial");
				chefStep.chefArrowPrefab = Host.NewPrefab("ChefArrow");
				chefStep.arrowOffset = new Vector3(0, 3, 0);
				essenceStep = Step<CollectEssenceTutorial>(cave, "Essence");
				essenceStep.numberOfEssencesToSpot = 1;
				essenceStep.gameObject.AddComponent<GameDataSaver>();
				Pauser(essenceStep);
				welcome = Step<WelcomeJewelery>(cave, "WelcomeJewelery");
				GameObject chef = (GameObject)UnityEngine.Object.Instantiate(cave.ManagersObject.GetComponent<PrefabManager>().chefPrefab);
				chef.transform.parent = GameObject.Find("Cave").transform;
				chef.GetComponent<ChefScript>().rechardeTimeLvl1 = 6f;
			});
			Ok(c.InitialTutorial);
			// The jewelery welcome is not shown right after the swap; it appears after 0.2 s more.
			// Once its OK is pressed, a later swap into the jewelery does not show it again.
			Swap(true);
			Assert.Null(Shown(welcome));
			World.Run(0.2f);
			Ok(welcome);
			Swap(false);
			Swap(true);
			World.Run(0.2f);
			Assert.Null(Shown(welcome));
			Swap(false);

			// With numberOfEssencesToSpot at 1, the first essence shows its arrow, pauses the game
			// through the step's Pauser and marks the step done at once.
			Transform essence = Essence();
			Assert.NotNull(essence.Find("EssenceArrow(Clone)"));
			Assert.True(essenceStep.GetComponentInChildren<Pauser>().Paused);
			Assert.True(essenceStep.done);
			for (int i = 0; i < 4; i++)
			{
				Host.Click(essence.Find("view").gameObject);
			}
			// After the clicks on the essence's view, the arrow is gone and the pause is lifted.
			World.Run(0.1f);
			Assert.Null(essence.Find("EssenceArrow(Clone)"));
			Assert.False(essenceStep.GetComponentInChildren<Pauser>().Paused);

			ChefScript chef = Managers.Objects.Chef;
			c.StartDay();
			// The chef's 6 s recharge passes by day before its arrow is checked at the step's
			// arrowOffset of (0, 3, 0).
			World.Run(6f);
			Assert.Equal(new Vector3(0, 3, 0), chef.transform.Find("ChefArrow(Clone)").localPosition);
			Host.Click(chef.gameObject);
			World.Run(0.1f);
			Assert.Null(chef.transform.Find("ChefArrow(Clone)"));
			ExpertStarsTests.Night(c);
			// Chapter 1 is saved at night and loaded again. After the load, the step is still done
			// and a new essence brings neither an arrow nor a pause.
			GameUtils.SaveGameChapter(1);

			GameUtils.LoadGameChapter(1);
			World.Run(2f);
			Assert.True(essenceStep.done);
			Assert.Null(Essence().Find("EssenceArrow(Clone)"));
			Assert.False(essenceStep.GetComponentInChildren<Pauser>().Paused);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void TheCastSpellArrowShowsTwoSecondsIntoTheFirstDayAfterTheSpellIsEnabledAndTheCastEndsIt()
		{
			CastSpellTutorial step = null;
			Cave c = ExpertStarsTests.NewChapter(delegate(Cave cave)
			{
				step = Step<CastSpellTutorial>(cave, "CastSpell");
				// The mama cursor spell starts locked and is enabled only after the initial board,
				// so the step has to wait for it.
				cave.Init.mamaCursorEnabled = false;
				cave.ManagersObject.GetComponent<PlayerManager>().mana = 3;
			}, 3);
			Ok(c.InitialTutorial);
			Managers.Player.SpellMamaCursorEnabled = true;
			c.StartDay();
			Assert.Null(Shown(step));
			World.Run(1.1f);
			Assert.Equal("CastSpellArrow(Clone)", Shown(step).name);
			Assert.True(step.done);

			Press(Managers.Gui.spell3Button.button);
			// The cast spends 1 of the 3 mana and ends the arrow. On the next day, even after 2 s,
			// the step stays hidden because it is done.
			Assert.Equal(2, Managers.Player.Mana);
			Assert.Null(Shown(step));
			ExpertStarsTests.Night(c);
			c.StartDay();
			World.Run(2f);
			Assert.Null(Shown(step));
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void TheShopArrowWaitsForItsQuestsBriefingAndTheImpArrowForTheImpRewardThenEachEndsOnItsAction()
		{
			ShopTutorial shop = null;
			BuyImpTutorial imp = null;
			Cave c = ExpertStarsTests.NewChapter(delegate(Cave cave)
			{
				cave.Init.gnomeEnabled = false;
				GUIManager gui = cave.ManagersObject.GetComponent<GUIManager>();
				QuestManager quests = (QuestManager)UnityEngine.Object.FindObjectOfType(typeof(QuestManager));
				shop = Step<ShopTutorial>(cave, "Shop");
				// A questIndex of 1 ties the shop arrow to the second quest's briefing, so the
				// first quest's briefing leaves it hidden.
				shop.questIndex = 1;
				ShopOpens(gui);

				imp = Step<BuyImpTutorial>(cave, "BuyImp");
				// The imp reward hangs on the first quest. Its board, made from a dialog with an
				// @OKButton, is opened by the RewardStarted handler below.
				NewGnomeReward reward = quests.quests[0].gameObject.AddComponent<NewGnomeReward>();
				reward.rewardPrefab = Cave.Dialog("GnomeReward", null, "@OKButton");
				reward.panelManager = imp.panelManager = Cave.Child(cave.Gui.transform, "Panels").AddComponent<UIPanelManager>();
				reward.panel = imp.panelWithImp = gui.panelCreatures;
				imp.impReward = reward;
				imp.impBuyButton = Creatures.Shop<BuyGnomeButton>(gui.buyGnomeButton, Creatures.Nest(Creatures.Gnome()), 10);
				// The quest board shows the reward's board; its OK resolves the reward.
				quests.RewardStarted += delegate(AbstractReward r)
				{
					r.GetRewardDisplay();
					r.RewardDone += quests.ResolveReward;
				};
			}, 3, 3);
			Ok(c.InitialTutorial);
			// The first quest is started, briefed and resolved. Its reward board then waits for
			// its OK, and pressing it moves the quest index to 1.
			Quests.StartNextQuest();
			Quests.TriggerQuestBriefingDone();
			Managers.Player.Money = 100;
			Quests.ResolveQuest();
			World.Run(0.1f);
			Assert.Null(Shown(shop));
			Press(GameObject.Find("GnomeReward(Clone)").transform.Find("@OKButton"));
			Assert.Equal(1, Quests.ActualQuestIndex);
			Assert.Null(Shown(imp));

			// The second briefing brings the shop arrow, with the creature panel in and only the
			// shop button enabled.
			Quests.TriggerQuestBriefingDone();
			World.Run(0.1f);
			Assert.NotNull(Shown(shop));
			Assert.Null(Shown(imp));
			Assert.True(Managers.Gui.panelCreatures.IsIn);
			Assert.False(Managers.Gui.IsGUIEnabled);
			Assert.True(Managers.Gui.shopButton.GetComponent<UIButton>().controlIsEnabled);

			// The shop press ends the shop arrow and hands over to the imp arrow, whose gnome tab
			// keeps a collider with a size.
			Press(Managers.Gui.shopButton.transform);
			Assert.Null(Shown(shop));
			Assert.NotNull(Shown(imp));
			Assert.False(Managers.Gui.IsGUIEnabled);
			Assert.NotEqual(Vector3.zero, Managers.Gui.buyGnomeButton.tabButton.GetComponent<BoxCollider>().size);

			// Money is set again just before the gnome purchase that ends the imp arrow.
			Managers.Player.Money = 100;
			Press(Managers.Gui.buyGnomeButton.tabButton);
			Assert.True(Managers.Objects.BuyingManager.IsBuying);
			Assert.Null(Shown(imp));
			Assert.True(Managers.Gui.IsGUIEnabled);
			Assert.Empty(Host.Errors);
		}

		/// <summary>The shop button opens the shop (not the school).</summary>
		private static void ShopOpens(GUIManager gui)
		{
			gui.shop.gameObject.AddComponent<TransitionScript>();
			gui.schoolInsteadOfShop = false;
			// Here shopButton is used as a GameObject, and the ShopButton added to it points at
			// gui.shop.
			gui.shopButton.AddComponent<ShopButton>().shop = gui.shop;
		}

		/// <summary>A reminder on its own object under the ReminderManager; its arrow is a blank prefab.</summary>
		private static T Reminder<T>(string name) where T : AbstractReminder
		{
			// Each reminder is created under the one ReminderManager found in the scene.
			// arrowPrefab is set by reflection because T is only known to derive from
			// AbstractReminder, and its name plus Arrow is what Arrows reports.
			T reminder = Cave.Child(((ReminderManager)UnityEngine.Object.FindObjectOfType(typeof(ReminderManager))).transform, name).AddComponent<T>();
			typeof(T).GetField("arrowPrefab").SetValue(reminder, Host.NewPrefab(name + "Arrow"));
			return reminder;
		}

		/// <summary>The reminders whose arrow is shown, by name.</summary>
		private static string[] Arrows()
		{
			GameObject[] all = (GameObject[])UnityEngine.Object.FindObjectsOfType(typeof(GameObject));
			// Every live object whose name ends in Arrow(Clone) counts, with that suffix dropped,
			// so a step's arrow would be listed too. The sort makes the expected arrays
			// alphabetical.
			string[] names = Array.ConvertAll(Array.FindAll(all, go => go.name.EndsWith("Arrow(Clone)")), go => go.name.Replace("Arrow(Clone)", ""));
			Array.Sort(names);
			return names;
		}

		[Fact]
		public void EachReminderShowsItsArrowOnItsConditionAndHidesOnItsActionOrAfterItsTime()
		{
			QuestDoneReminder questDone = null;
			Cave c = ExpertStarsTests.NewChapter(delegate(Cave cave)
			{
				Manager(cave).Skipped = true;
				GUIManager gui = cave.ManagersObject.GetComponent<GUIManager>();
				ShopOpens(gui);
				questDone = Reminder<QuestDoneReminder>("QuestDone");
				// The ReminderManager is told which reminder is its quest-done one. The reminder's
				// complete button is a UIButton child that runs ObjectClickedScript.OnClick.
				questDone.transform.parent.GetComponent<ReminderManager>().questDoneReminder = questDone;
				questDone.completeButton = Cave.Child(cave.Gui.transform, "QuestDoneButton");
				UIButton complete = Cave.Child(questDone.completeButton.transform, "Button").AddComponent<UIButton>();
				complete.scriptWithMethodToInvoke = complete.gameObject.AddComponent<ObjectClickedScript>();
				complete.methodToInvoke = "OnClick";
				Reminder<CaveEmptyReminder>("CaveEmpty");
				Reminder<ShopReminder>("Shop");
				NoImpReminder noImp = Reminder<NoImpReminder>("NoImp");
				noImp.panelManager = Cave.Child(cave.Gui.transform, "Panels").AddComponent<UIPanelManager>();
				noImp.panelWithImp = gui.panelCreatures;
				Reminder<SweepCoinsReminder>("SweepCoins");
				Reminder<CastSpellReminder>("CastSpell");
				cave.ManagersObject.GetComponent<PlayerManager>().mana = 8;
			}, 3, 3, 3);
			Quests.StartNextQuest();
			Managers.Player.Money = 100;
			Quests.ResolveQuest();
			Managers.Player.Money = 99;
			Managers.Player.Essences = 150;
			Managers.Player.CavePopulationCap = 6;
			GameObject coin = Host.NewPrefab("Coin");
			coin.AddComponent<IncomeCoin>().fsm = coin.AddComponent<PlayMakerFSM>();
			// Thirty coins are spawned from the pool and left lying. The sweep reminder shows at
			// night and is gone once five of them are collected and despawned below.
			IncomeCoin[] basket = new IncomeCoin[30];
			for (int i = 0; i < basket.Length; i++)
			{
				basket[i] = PoolManager.Pools["Misc"].Spawn(coin.transform).GetComponent<IncomeCoin>();
			}

			c.StartDay();
			// By day only the cast-spell arrow shows, and taking one mana away hides it.
			Assert.Equal(new[] { "CastSpell" }, Arrows());
			Managers.Mana.RemoveMana(1);
			World.Run(0.1f);
			Assert.Empty(Arrows());
			Managers.Player.Money = 200;

			ExpertStarsTests.Night(c);
			// Night brings four arrows and the creature panel. Pressing the clock button makes it
			// night proper and adds the quest-done arrow.
			Assert.Equal(new[] { "CaveEmpty", "NoImp", "Shop", "SweepCoins" }, Arrows());
			Assert.True(Managers.Gui.panelCreatures.IsIn);
			Press(c.ClockButton);
			Assert.True(c.Game.IsNight);
			Assert.Equal(new[] { "CaveEmpty", "NoImp", "QuestDone", "Shop", "SweepCoins" }, Arrows());
			Press(questDone.completeButton.transform.Find("Button"));
			Press(Managers.Gui.shopButton.transform);
			Managers.Objects.CaveJewelerySwapManager.SwapToJewelery();
			// Swept coins: each collected and put back in the pool (as its FSM does).
			for (int i = 0; i < 5; i++)
			{
				basket[i].CollectMe();
				PoolManager.Pools["Misc"].Despawn(basket[i].transform);
			}
			World.Run(0.1f);
			// What is left are the two reminders that end on their own time: NoImp within a
			// further 2.7 s, and CaveEmpty within 4 s after that.
			Assert.Equal(new[] { "CaveEmpty", "NoImp" }, Arrows());
			World.Run(2.7f);
			Assert.Equal(new[] { "CaveEmpty" }, Arrows());
			World.Run(4f);
			Assert.Empty(Arrows());
			Managers.Objects.CaveJewelerySwapManager.SwapToCave();
			Quests.ResolveQuest();
			Managers.Player.Money = 50;

			c.StartDay();
			// The next day the cast-spell arrow comes back and is gone by itself within 6.5 s; the
			// following night shows no arrows.
			Assert.Equal(new[] { "CastSpell" }, Arrows());
			World.Run(6.5f);
			Assert.Empty(Arrows());
			ExpertStarsTests.Night(c);
			Assert.Empty(Arrows());
			Assert.Empty(Host.Errors);
		}

		private static bool JeweleryGuiEnabled()
		{
			// The first UIButton under the Jewelery object stands for the whole workshop GUI.
			return GameObject.Find("Jewelery").GetComponentInChildren<UIButton>().controlIsEnabled;
		}

		/// <summary>The workshop step ends on the action: its arrow goes and the workshop's buttons work again.</summary>
		private static void EndsOn(Component step, Action action)
		{
			// The action runs, then 0.1 s of world time passes before the arrow and the workshop
			// buttons are checked.
			action();
			World.Run(0.1f);
			Assert.Null(Shown(step));
			Assert.True(JeweleryGuiEnabled());
		}

		[Fact]
		public void WorkshopStepsPointAtTheArtifactPlaceAndEndOnItsUpgradeOrTheIncomeSwept()
		{
			BuyArtifactTutorial buy = null;
			UpgradeArtifactTutorial upgrade = null;
			UpgradeArtifact2Tutorial upgrade2 = null;
			SweepIncomeTutorial sweep = null;
			ProductHandler handler = JeweleryTests.NewGame(1, delegate(Cave cave, ProductHandler h)
			{
				Manager(cave).Skipped = false;
				buy = Step<BuyArtifactTutorial>(cave, "BuyArtifact");
				buy.place = h.places[0];
				upgrade = Step<UpgradeArtifactTutorial>(cave, "UpgradeArtifact");
				upgrade2 = Step<UpgradeArtifact2Tutorial>(cave, "UpgradeArtifact2");
				// With the place at local (4, 0, 0), the second upgrade arrow is expected later at
				// (6, 3, 0), which differs by (2, 3, 0).
				h.places[0].transform.localPosition = new Vector3(4, 0, 0);
				// The sell label is a UIButton put into the place's label variable. It is checked
				// to be disabled while the second upgrade arrow shows.
				h.places[0].sellButtonSpawnerFSM.FsmVariables.GetFsmGameObject("label").Value = Cave.Child(h.places[0].transform, "SellLabel").AddComponent<UIButton>().gameObject;
				sweep = Step<SweepIncomeTutorial>(cave, "SweepIncome");
				Cave.Child(Cave.Child(sweep.arrowPrefab.transform, "background").transform, "back").AddComponent<BoxCollider>();
			});
			ArtifactPlace place = handler.places[0];
			Ok(Cave.Last.InitialTutorial);
			Managers.Objects.ChestManager.AddGems(GEM_TYPE.GEM_1A, 17);
			Swap(true);
			buy.Show();
			Assert.NotNull(Shown(buy));
			Assert.False(JeweleryGuiEnabled());
			EndsOn(buy, place.BuyPattern);

			// Once the place is filled and the max artifact level raised, the upgrade board shows
			// only on the next swap into the jewelery.
			place.Fill();
			World.Run(1.2f);
			Managers.Player.MaxArtifactLevel = PRODUCT_LVL.LVL_2;
			Assert.Null(Shown(upgrade));
			Swap(false);
			Swap(true);
			Assert.NotNull(Shown(upgrade));
			Assert.True(upgrade.done);
			Assert.False(JeweleryGuiEnabled());
			Ok(upgrade);

			upgrade2.Show();
			Assert.Equal(new Vector3(6, 3, 0), Shown(upgrade2).transform.localPosition);
			Assert.False(place.sellButtonSpawnerFSM.FsmVariables.GetFsmGameObject("label").Value.GetComponent<UIButton>().controlIsEnabled);
			EndsOn(upgrade2, place.UpgradeArtifact);

			sweep.Show();
			World.Run(0.5f);
			// Three income gains of 5 money each arrive while the sweep arrow shows; 1.05 s later
			// the step has ended.
			for (int i = 0; i < 3; i++)
			{
				Managers.Player.Money += 5;
			}
			World.Run(1.05f);
			Assert.Null(Shown(sweep));
			Assert.True(JeweleryGuiEnabled());
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void TheSecondUpgradeStepWithNoFinishedArtifactLogsAndPassesTheTurnOn()
		{
			UpgradeArtifact2Tutorial upgrade2 = null;
			BuyArtifactTutorial buy = null;
			JeweleryTests.NewGame(1, delegate(Cave cave, ProductHandler h)
			{
				Manager(cave).Skipped = false;
				upgrade2 = Step<UpgradeArtifact2Tutorial>(cave, "UpgradeArtifact2");
				buy = Step<BuyArtifactTutorial>(cave, "BuyArtifact");
				buy.place = h.places[0];
			});
			Ok(Cave.Last.InitialTutorial);
			Swap(true);
			// The second upgrade step is shown with no artifact finished. It logs the one error,
			// shows nothing, and the buy step queued after it still shows.
			upgrade2.Show();
			buy.Show();
			World.Run(0.1f);
			Assert.Null(Shown(upgrade2));
			Assert.NotNull(Shown(buy));
			Assert.Equal(new[] { "No finished tutorial artifact!!!?" }, Host.Errors);
		}

		[Fact]
		public void TheGemArrowMarksAGemMadeOnTheFirstDayTillItIsPickedUpAndTheNextDayEndsTheStep()
		{
			CollectGemTutorial step = null;
			Cave c = LongDays(delegate(Cave cave)
			{
				step = Step<CollectGemTutorial>(cave, "Gem");
				step.arrowOffset = new Vector3(0, 1, 0);
			});
			c.StartDay();
			Cave.Hatch(Managers.Objects.DragonManager.GetAllNests()[0]);
			Transform gem = Gem();
			Assert.Equal(new Vector3(0, 1, 0), gem.Find("GemArrow(Clone)").localPosition);
			// Hovering over the gem's model removes the arrow, but the step is done only when the
			// next day starts.
			Host.MouseEnter(gem.Find("view/@model").gameObject);
			World.Run(0.1f);
			Assert.Null(gem.Find("GemArrow(Clone)"));
			Assert.False(step.done);

			ExpertStarsTests.Night(c);
			c.StartDay();
			Assert.True(step.done);
			Assert.Null(Gem().Find("GemArrow(Clone)"));
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void TheManaArrowMarksAFrogsManaBallAndPausesTheGameTillTheBallIsCollected()
		{
			Pauser pauser = null;
			CollectManaTutorial step = null;
			Cave c = LongDays(delegate(Cave cave)
			{
				step = Step<CollectManaTutorial>(cave, "Mana");
				step.arrowOffset = new Vector3(1, 0, 0);
				// The step's Pauser is created under it, so the arrow is looked up by name rather
				// than through Shown.
				step.numberOfManaToPause = 2;
				pauser = Pauser(step);
				GameObject ball = Host.NewPrefab("ManaBall");
				ball.AddComponent<ManaBallCollectable>().fsm = ball.AddComponent<PlayMakerFSM>();
				cave.ManagersObject.GetComponent<PrefabManager>().manaBallCollectablePrefab = ball.transform;
			});
			FrogCoordinator frog = Creatures.Place(Creatures.Frog(), new Vector3(0, 0, -2));
			Creatures.FloorGem(new Vector3(4, 0, -2));
			Creatures.FloorGem(new Vector3(-5, 0, -2));
			c.Game.StartDay();
			Heroes.Until(() => GameObject.Find("ManaArrow(Clone)") != null);
			Transform mana = GameObject.Find("ManaBall(Clone)").transform;
			Assert.Equal(mana.localPosition + new Vector3(1, 0, 0), GameObject.Find("ManaArrow(Clone)").transform.localPosition);
			Assert.True(pauser.Paused);

			// Clicked, the ball's FSM collects it.
			mana.SendMessage("TriggerManaBallCollected");
			World.Run(0.1f);
			Assert.Null(GameObject.Find("ManaArrow(Clone)"));
			Assert.False(pauser.Paused);

			// The next ball (as the frog's graph makes one) ends the step, and the pause that it set with it.
			frog.SendMessage("MakeMana");
			Assert.True(step.done);
			Assert.False(pauser.Paused);
			Assert.Empty(Host.Errors);
		}

		/// <summary>The next gem a dragon drops on the cave floor, landed.</summary>
		private static Transform Gem()
		{
			GemScript gem = null;
			// The condition fills gem as it polls. RunUntil returning false after 30 s fails the
			// assert, and the extra 0.1 s lets the gem land.
			Assert.True(World.RunUntil(() => (gem = Managers.Objects.SweepingFloor.GetComponentInChildren<GemScript>()) != null, 30f));
			World.Run(0.1f);
			return gem.transform;
		}

		/// <summary>An essence left by a killed hero (spawned from the pool, as the hero's death does).</summary>
		private static Transform Essence()
		{
			Transform essence = PoolManager.Pools["Misc"].Spawn(Managers.Prefabs.heroEssencePrefab);
			// The essence comes from the Misc pool, as after a hero's death, and 0.1 s of world
			// time lets the tutorial see it.
			World.Run(0.1f);
			return essence;
		}
	}
}
