using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>Quests and rewards (QuestManager, QuestDisplayer, the quests, their generators and
	/// rewards, the magic jewel).</summary>
	public class QuestTests
	{
		private static QuestManager Manager
		{
			get { return GameObject.Find("QuestManager").GetComponent<QuestManager>(); }
		}

		/// <summary>The quest board (QuestDisplayer on the QuestManager's object) with its widgets for the cave and the
		/// jewellery: the complete group (a transition) with its button, label and particles, the progress bar and its
		/// text, the flag and the icon's place; the description is a pooled text.</summary>
		private static QuestDisplayer Displayer(Cave c)
		{
			QuestDisplayer d = GameObject.Find("QuestManager").AddComponent<QuestDisplayer>();
			d.completeGroup = Widgets(c, "", out d.completeButton, out d.completeButtonText, out d.completeParticles,
				out d.progressBar, out d.questFlag, out d.questIconPosition, out d.textProgress);
			d.completeGroupJewelery = Widgets(c, "Jewelery", out d.completeButtonJewelery, out d.completeButtonTextJewelery,
				out d.completeParticlesJewelery, out d.progressBarJewelery, out d.questFlagJewelery,
				out d.questIconPositionJewelery, out d.jeweleryTextProgress);
			d.descriptionPrefab = Cave.InfoText("QuestDescription");
			return d;
		}

		private static GameObject Widgets(Cave c, string view, out GameObject button, out GameObject label,
			out ParticleEmitter particles, out GameObject bar, out GameObject flag, out GameObject icon, out SpriteText text)
		{
			Transform gui = c.Gui.transform;
			GameObject group = Cave.Child(gui, "CompleteGroup" + view);
			group.AddComponent<TransitionScript>().showAtStart = false;
			button = Cave.Child(group.transform, "CompleteButton" + view);
			button.AddComponent<BoxCollider>();
			UIButton ui = button.AddComponent<UIButton>();
			ui.scriptWithMethodToInvoke = button.AddComponent<ObjectClickedScript>();
			ui.methodToInvoke = "OnClick";
			label = Cave.Child(button.transform, "Label");
			particles = Cave.Child(group.transform, "Particles").AddComponent<ParticleEmitter>();
			bar = Cave.Child(gui, "QuestProgress" + view);
			bar.AddComponent<ProgressBarFiller>();
			text = Cave.Child(bar.transform, "Text").AddComponent<SpriteText>();
			flag = Cave.Child(gui, "QuestFlag" + view);
			flag.AddComponent<TransitionScript>().showAtStart = false;
			icon = Cave.Child(flag.transform, "Icon");
			return group;
		}

		/// <summary>A campaign quest on its own object under the QuestManager, with its briefing (a board with
		/// @OKButton) and its icon.</summary>
		private static T Quest<T>(string name) where T : AbstractQuest
		{
			T quest = Cave.Child(Manager.transform, name).AddComponent<T>();
			quest.briefingPrefab = Cave.Dialog(name + "Briefing", null, "@OKButton");
			quest.icon = Host.NewPrefab(name + "Icon");
			return quest;
		}

		private static T Reward<T>(AbstractQuest quest) where T : AbstractBoardReward
		{
			T reward = quest.gameObject.AddComponent<T>();
			reward.rewardPrefab = Cave.Dialog(quest.name + "Reward", null, "@OKButton");
			return reward;
		}

		private static GameObject Shown(string board)
		{
			return GameObject.Find(board + "(Clone)");
		}

		/// <summary>Clicks the board's OK button and lets a tenth of a second pass.</summary>
		private static void Ok(string board)
		{
			EZHost.Click(Shown(board).transform.Find("@OKButton").GetComponent<UIButton>());
			World.Run(0.1f);
		}

		private static void Complete(QuestDisplayer d)
		{
			EZHost.Click(d.completeButton.GetComponent<UIButton>());
			World.Run(0.1f);
		}

		private static bool IsShown(GameObject go)
		{
			return go.GetComponent<TransitionScript>().IsShown;
		}

		[Fact]
		public void AQuestIsBriefedFilledAndCompletedAtNightAndItsRewardBoardPaysBeforeTheNextBriefing()
		{
			QuestDisplayer d = null;
			Cave.NewGame(delegate(Cave c)
			{
				d = Displayer(c);
				MakeMoneyQuest money = Quest<MakeMoneyQuest>("Money");
				Reward<MoneyReward>(money).moneyToReward = 50;
				Manager.quests = new AbstractQuest[] { money, Quest<CollectManaQuest>("Mana") };
			});
			Managers.Player.Money = 0;
			Manager.StartNextQuest();
			World.Run(0.1f);
			Assert.Equal(d.transform, Shown("MoneyBriefing").transform.parent);
			Assert.False(Managers.Gui.IsGUIEnabled);

			Ok("MoneyBriefing");
			Assert.Null(Shown("MoneyBriefing"));
			Assert.True(Managers.Gui.IsGUIEnabled);
			Assert.True(IsShown(d.questFlag) && IsShown(d.questFlagJewelery));
			Assert.NotNull(d.questIconPosition.transform.Find("MoneyIcon(Clone)"));

			Managers.Player.Money = 40;
			World.Run(1f);
			Assert.Equal("40/100", d.textProgress.Text);
			Assert.Equal(0.4f, d.progressBar.GetComponent<UIProgressBar>().Value, 3);
			Assert.False(IsShown(d.completeGroup));

			Managers.Player.Money = 130;
			Assert.Equal("100/100", d.jeweleryTextProgress.Text);
			Assert.True(IsShown(d.completeGroup));
			Assert.True(d.completeParticles.emit);
			Assert.True(Managers.Audio.QuestDone.isPlaying);
			Complete(d);
			Assert.Equal(30, Managers.Player.Money);
			Assert.Equal(d.transform, Shown("MoneyReward").transform.parent);
			Assert.False(Managers.Gui.IsGUIEnabled);
			Assert.False(IsShown(d.questFlag));
			Assert.Null(d.questIconPosition.transform.Find("MoneyIcon(Clone)"));

			Ok("MoneyReward");
			Assert.Equal(80, Managers.Player.Money);
			Assert.Null(Shown("MoneyReward"));
			Assert.NotNull(Shown("ManaBriefing"));
			Assert.Equal(1, Manager.ActualQuestIndex);
			Assert.Empty(Host.Errors);
		}

		/// <summary>The jewellery's artifact generator, which a gems quest restricts to its gem.</summary>
		private static void Generator()
		{
			ProductHandler handler = GameObject.Find("ProductHandler").GetComponent<ProductHandler>();
			handler.artifactGenerator = handler.gameObject.AddComponent<ArtifactGeneratorStandard>();
		}

		/// <summary>A sale as the jewellery reports it (ProductHandler's ArtifactSoldEvent, raised when a place sells).</summary>
		private static void Sold(PRODUCT_TYPE type, PRODUCT_LVL lvl)
		{
			ProductHandler handler = Managers.Objects.ProductHandler.GetComponent<ProductHandler>();
			FieldInfo sold = typeof(ProductHandler).GetField("ArtifactSoldEvent", BindingFlags.NonPublic | BindingFlags.Instance);
			((ProductHandler.ArtifactSoldHandler)sold.GetValue(handler))(type, lvl, 10);
		}

		/// <summary>Each kind of quest in one campaign with no rewards: its briefing, a part of the goal in the text, the
		/// goal reached (text capped at the goal) showing the complete button, then completing it takes what the quest
		/// takes and starts the next one at once.</summary>
		[Fact]
		public void EachQuestKindCountsItsOwnProgressAndCompletingTakesItsGoal()
		{
			QuestDisplayer d = null;
			Cave cave = Cave.NewGame(delegate(Cave c)
			{
				d = Displayer(c);
				Generator();
				MakeGemsQuest gems = Quest<MakeGemsQuest>("Gems");
				gems.type = GEM_TYPE.GEM_2A;
				gems.gemsGoal = 4;
				CollectManaQuest mana = Quest<CollectManaQuest>("Mana");
				mana.removeAtComplete = true;
				MakeProductsQuest products = Quest<MakeProductsQuest>("Products");
				products.productType = PRODUCT_TYPE.LAMP;
				products.productLevel = PRODUCT_LVL.LVL_2;
				products.numberOfArtifacts = 2;
				Quest<FeedDragonsQuest>("Feed").feedGoal = 2;
				Quest<FendBanditsOffQuest>("Bandits").banditsGoal = 2;
				Manager.quests = Manager.GetComponentsInChildren<AbstractQuest>();
			});
			AbstractArtifactGenerator generator = Managers.Objects.ProductHandler.GetComponent<ProductHandler>().artifactGenerator;
			ChestManager chests = Managers.Objects.ChestManager;
			chests.AddGems(GEM_TYPE.GEM_2A, 1);
			Manager.StartNextQuest();
			World.Run(0.1f);

			Action<string, Action, string, Action, string> quest = delegate(string name, Action part, string partText, Action goal, string goalText)
			{
				Ok(name + "Briefing");
				part();
				Assert.Equal(partText, d.textProgress.Text);
				Assert.False(IsShown(d.completeGroup));
				goal();
				Assert.Equal(goalText, d.textProgress.Text);
				Assert.True(IsShown(d.completeGroup));
				Complete(d);
			};
			quest("Gems", delegate { chests.AddGems(GEM_TYPE.GEM_2A, 1); chests.AddGems(GEM_TYPE.GEM_1A, 5); Assert.True(generator.GemRestricted); }, "2/4",
				delegate { chests.AddGems(GEM_TYPE.GEM_2A, 3); }, "4/4");
			Assert.Equal(1, chests.GetNumberOfAllGemsOfType(GEM_TYPE.GEM_2A));
			Assert.False(generator.GemRestricted);

			quest("Mana", delegate { Managers.Mana.AddMana(); }, "1/3", delegate { Managers.Mana.AddMana(); Managers.Mana.AddMana(); Managers.Mana.AddMana(); }, "3/3");
			Assert.Equal(1, Managers.Player.Mana);

			quest("Products", delegate { Sold(PRODUCT_TYPE.LAMP, PRODUCT_LVL.LVL_2); Sold(PRODUCT_TYPE.LAMP, PRODUCT_LVL.LVL_1); Sold(PRODUCT_TYPE.HORN, PRODUCT_LVL.LVL_3); },
				"1/2", delegate { Sold(PRODUCT_TYPE.LAMP, PRODUCT_LVL.LVL_3); }, "2/2");
			Assert.Equal(0, Manager.ArtifactsMadeForQuest);

			DragonManager dragons = Managers.Objects.DragonManager;
			quest("Feed", delegate { dragons.TriggerDragonFed(null); }, "1/2", delegate { dragons.TriggerDragonFed(null); dragons.TriggerDragonFed(null); }, "2/2");
			Assert.Equal(0, Manager.DragonsFedForQuest);

			HeroManager heroes = Managers.Objects.HeroManager;
			quest("Bandits", delegate { heroes.TriggerHeroKilled(null); }, "1/2", delegate { heroes.TriggerHeroKilled(null); }, "2/2");
			Assert.Equal(0, Manager.BanditsFendOffForQuest);
			Assert.Equal(1f, cave.SaveData.ProgressInCave(1));
			Assert.Empty(Host.Errors);
		}

		/// <summary>The new dragon's board: its egg (a preview: clicks crack it and show the dragon), the arrow that
		/// points at it, and the item's texts.</summary>
		private static void EggBoard(GameObject board)
		{
			board.transform.Find("@OKButton").gameObject.AddComponent<MeshRenderer>();
			Cave.Child(board.transform, "@CrackEggArrow");
			Cave.Child(Cave.Child(board.transform, "@ItemArrow").transform, "Text").AddComponent<MeshRenderer>();
			GameObject egg = Cave.Child(board.transform, "@Egg2");
			Cave.Clips(egg, 0.5f, "PokeEgg", "hatch");
			EggScript script = egg.AddComponent<EggScript>();
			script.animPokeEgg = script.animHatch = egg.animation;
			script.preview = true;
			script.dragonPrefab = Cave.Child(egg.transform, "Dragon");
		}

		/// <summary>Quests whose boards unlock the chest (bringing in its panel), a spell, the second dragon (its
		/// egg cracked on the board before OK shows), a higher artifact level and one more artifact. The item, spell
		/// and dragon are unlocked as the board shows; the level and the artifact when OK is clicked. Each new item's
		/// reward unlocks its own item.</summary>
		[Fact]
		public void RewardBoardsUnlockAnItemASpellADragonAHigherArtifactLevelAndAnArtifact()
		{
			QuestDisplayer d = null;
			Cave.NewGame(delegate(Cave c)
			{
				d = Displayer(c);
				c.Init.chestEnabled = c.Init.partyTimeEnabled = false;
				GUIManager gui = c.ManagersObject.GetComponent<GUIManager>();
				NewChestReward chest = Reward<NewChestReward>(Quest<FeedDragonsQuest>("Chest"));
				chest.panelManager = gui.panelManager;
				chest.panel = gui.panelStuff;
				Reward<NewSpellReward>(Quest<FeedDragonsQuest>("Spell")).spellToUnlock = Wizard.SPELLS.PARTY_TIME;
				NewDragonReward dragon = Reward<NewDragonReward>(Quest<FeedDragonsQuest>("Dragon"));
				dragon.panelManager = gui.panelManager;
				dragon.panel = gui.panelDragons;
				dragon.typeToEnabled = CHAPTER_DRAGON_ORDER.SECOND;
				EggBoard(dragon.rewardPrefab);
				Reward<ProductReward>(Quest<FeedDragonsQuest>("Level")).maxArtifactLvl = PRODUCT_LVL.LVL_3;
				Reward<NewArtifactReward>(Quest<FeedDragonsQuest>("Artifact"));
				Manager.quests = Manager.GetComponentsInChildren<AbstractQuest>();
			});
			GUIManager g = Managers.Gui;
			Manager.StartNextQuest();
			World.Run(0.1f);
			Action<string> reward = delegate(string name)
			{
				Ok(name + "Briefing");
				Manager.CheatQuestProgress();
				Complete(d);
				Assert.NotNull(Shown(name + "Reward"));
			};

			reward("Chest");
			Assert.Same(g.panelStuff, g.panelManager.CurrentPanel);
			Assert.True(Managers.Player.ChestEnabled);
			Assert.False(g.buyChestButton.Locked);
			Ok("ChestReward");
			reward("Spell");
			Assert.True(Managers.Player.SpellPartyTimeEnabled);
			Assert.False(g.spell2Button.lockImage.gameObject.active);
			Ok("SpellReward");

			reward("Dragon");
			Assert.True(Managers.Player.Dragon2Enabled);
			Assert.False(g.buyDragon2Button.Locked);
			Transform board = Shown("DragonReward").transform;
			UIButton ok = board.Find("@OKButton").GetComponent<UIButton>();
			Assert.False(ok.controlIsEnabled || ok.renderer.enabled || board.Find("@ItemArrow/Text").renderer.enabled);
			for (int i = 0; i < 5; i++)
			{
				Host.Click(board.Find("@Egg2").gameObject);
			}
			World.Run(0.1f);
			Assert.True(ok.controlIsEnabled && ok.renderer.enabled && board.Find("@ItemArrow/Text").renderer.enabled);
			Assert.True(board.Find("@Egg2/Dragon").gameObject.active);
			Assert.Null(board.Find("@CrackEggArrow"));
			World.Run(3f);
			Assert.Null(board.Find("@Egg2"));
			Ok("DragonReward");

			reward("Level");
			Assert.Equal(PRODUCT_LVL.LVL_1, Managers.Player.MaxArtifactLevel);
			Ok("LevelReward");
			Assert.Equal(PRODUCT_LVL.LVL_3, Managers.Player.MaxArtifactLevel);
			int artifacts = Managers.Player.AvailableArtifacts.Length;
			reward("Artifact");
			Assert.Equal(artifacts, Managers.Player.AvailableArtifacts.Length);
			Ok("ArtifactReward");
			Assert.Equal(artifacts + 1, Managers.Player.AvailableArtifacts.Length);
			foreach (Type type in typeof(NewItemReward).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(NewItemReward)) && t != typeof(NewDragonReward)))
			{
				PropertyInfo enabled = typeof(PlayerManager).GetProperty(type.Name.Substring(3, type.Name.Length - 9) + "Enabled");
				enabled.SetValue(Managers.Player, false);
				((AbstractReward)new GameObject(type.Name).AddComponent(type)).ApplyReward();
				Assert.True((bool)enabled.GetValue(Managers.Player), type.Name);
			}
			Assert.Empty(Host.Errors);
		}

		/// <summary>A quest whose reward is a piece of the magic jewel, with its board and the piece's preview.</summary>
		private static MagicJewelReward Piece(string name, MagicJewelScript.MAGIC_JEWEL_PART part)
		{
			MagicJewelReward reward = Quest<FeedDragonsQuest>(name).gameObject.AddComponent<MagicJewelReward>();
			reward.rewardBoardPrefab = Cave.Dialog(name + "Reward", null, "@OKButton");
			reward.magicJewelPreviewPrefab = Host.NewPrefab(name + "Preview");
			reward.part = part;
			return reward;
		}

		/// <summary>A jewel piece's board: OK flies the piece into its slot of the magic jewel (shown meanwhile), and the
		/// next quest is briefed; the last piece sends CHAPTER_DONE to the chapter's FSM, which shows the whole jewel and
		/// ends the chapter: the cave is saved as finished and the next scene is asked for.</summary>
		[Fact]
		public void JewelPiecesFillTheMagicJewelAndTheLastEndsTheChapterAndAsksForTheNextScene()
		{
			Cave cave = Cave.NewGame(delegate(Cave c)
			{
				Displayer(c);
				MagicJewelScript jewel = c.ManagersObject.GetComponent<GUIManager>().magicJewel;
				jewel.gameObject.AddComponent<ManualTrigger>();
				Transform slots = Cave.Child(jewel.transform, "@JewelPosition").transform;
				foreach (string slot in new[] { "@A", "@B", "@C", "@D", "@E" })
				{
					Cave.Child(slots, slot);
				}
				Piece("PieceA", MagicJewelScript.MAGIC_JEWEL_PART.PART_A);
				MagicJewelReward last = Piece("PieceE", MagicJewelScript.MAGIC_JEWEL_PART.PART_E);
				last.chapterDoneFSM = new GameObject("ChapterDone").AddComponent<PlayMakerFSM>();
				last.chapterDoneFSM.Fsm.AddState("Idle").AddTransition("CHAPTER_DONE", "Final");
				last.chapterDoneFSM.Fsm.AddState("Final", new SendMessageAction("GetFinalJewel", last.gameObject)).AddTransition("FINISHED", "End");
				last.chapterDoneFSM.Fsm.AddState("End", new SendMessageAction("EndChapter", last.gameObject));
				Manager.quests = Manager.GetComponentsInChildren<AbstractQuest>();
				c.Game.nextSceneName = "Chapter2";
			});
			MagicJewelScript magicJewel = Managers.Gui.magicJewel;
			Manager.StartNextQuest();
			World.Run(0.1f);
			Ok("PieceABriefing");
			Manager.CheatQuestProgress();
			Complete(GameObject.Find("QuestManager").GetComponent<QuestDisplayer>());
			Ok("PieceAReward");
			Assert.Null(Shown("PieceAReward"));
			Assert.NotNull(Shown("PieceAPreview"));
			World.Run(3f);
			Assert.True(magicJewel.Shown);
			World.Run(2f);
			Assert.Equal(magicJewel.transform.Find("@JewelPosition/@A"), Shown("PieceAPreview").transform.parent);
			Assert.False(magicJewel.Shown);
			Assert.Null(Shown("PieceEBriefing"));
			World.Run(1.3f);

			Ok("PieceEBriefing");
			Manager.CheatQuestProgress();
			Complete(GameObject.Find("QuestManager").GetComponent<QuestDisplayer>());
			Ok("PieceEReward");
			World.Run(5f);
			Assert.Null(magicJewel.transform.Find("@JewelPosition"));
			Assert.Equal(magicJewel.transform, Shown("magicJewelFinalSpritePrefab").transform.parent);
			Assert.True(cave.SaveData.CaveFinished(1));
			Assert.Equal(2, cave.SaveData.LastCave);
			Assert.Empty(Host.LevelsRequested);
			World.Run(0.5f);
			Assert.Equal(new[] { "Chapter2" }, Host.LevelsRequested);
			Assert.Empty(Host.Errors);
		}

		/// <summary>The complete button works only at night outside edit mode (the particles too), hides when progress
		/// falls back, and the jewellery's one first goes back to the cave; a click on the flag shows the quest's
		/// description in both views. The reward here ends the chapter through the chapter's FSM.</summary>
		[Fact]
		public void TheCompleteButtonWorksOnlyAtNightOutsideEditModeAndTheFlagDescribesTheQuest()
		{
			QuestDisplayer d = null;
			ChapterDoneReward reward = null;
			Cave cave = Cave.NewGame(delegate(Cave c)
			{
				d = Displayer(c);
				d.questFlag.AddComponent<ShowQuestDescriptionScript>();
				MakeMoneyQuest money = Quest<MakeMoneyQuest>("Money");
				money.moneyGoal = 50;
				money.descriptionKey = "earnEnoughGold";
				reward = Reward<ChapterDoneReward>(money);
				reward.chapterDoneFSM = new GameObject("ChapterDone").AddComponent<PlayMakerFSM>();
				Manager.quests = new AbstractQuest[] { money };
			});
			UIButton button = d.completeButton.GetComponent<UIButton>();
			Manager.StartNextQuest();
			World.Run(0.1f);
			Ok("MoneyBriefing");
			Host.Click(d.questFlag);
			SpriteText[] texts = PoolManager.Pools["Texts"].GetComponentsInChildren<SpriteText>();
			Assert.Equal(new[] { "Earn enough gold!", "Earn enough gold!" }, Array.ConvertAll(texts, t => t.Text));

			cave.StartDay();
			Managers.Player.Money = 60;
			Assert.True(IsShown(d.completeGroup));
			Assert.False(button.controlIsEnabled || d.completeParticles.emit);
			Managers.Player.Money = 30;
			Assert.False(IsShown(d.completeGroup));
			Managers.Player.Money = 60;
			EZHost.Click(cave.StartNightButton.GetComponent<UIButton>());
			World.Run(0.1f);
			Assert.True(button.controlIsEnabled && d.completeParticles.emit);
			Managers.Objects.EditManager.EnterEditMode();
			Assert.False(button.controlIsEnabled || d.completeParticles.emit);
			Managers.Objects.EditManager.ExitEditMode();
			Assert.True(button.controlIsEnabled);

			Managers.Objects.CaveJewelerySwapManager.SwapToJewelery();
			EZHost.Click(d.completeButtonJewelery.GetComponent<UIButton>());
			World.Run(0.1f);
			Assert.True(Managers.Objects.CaveCamera.enabled);
			Assert.Equal(10, Managers.Player.Money);
			Ok("MoneyReward");
			Assert.Equal(new[] { "CHAPTER_DONE" }, reward.chapterDoneFSM.Fsm.EventsSent);
			Assert.Empty(Host.Errors);
		}

		/// <summary>The endless mode's generator under the QuestManager and its six generators, each with the one
		/// generic briefing (a Goal text and an Item's place) and its icons; products and gems of three kinds each.</summary>
		private static QuestGenerator Endless()
		{
			GameObject briefing = Cave.Dialog("Briefing", null, "@OKButton");
			Cave.Child(briefing.transform, "Goal").AddComponent<SpriteText>();
			Cave.Child(briefing.transform, "Item");
			QuestGenerator endless = Cave.Child(Manager.transform, "Endless").AddComponent<QuestGenerator>();
			foreach (FieldInfo field in typeof(QuestGenerator).GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
			{
				Type type = typeof(QuestGenerator).Assembly.GetType(char.ToUpper(field.Name[0]) + field.Name.Substring(1));
				AbstractQuestGenerator generator = (AbstractQuestGenerator)endless.gameObject.AddComponent(type);
				field.SetValue(endless, generator);
				foreach (FieldInfo f in generator.GetType().GetFields())
				{
					if (f.Name.EndsWith("Briefing")) f.SetValue(generator, briefing);
					else if (f.Name.EndsWith("TextFieldName")) f.SetValue(generator, "Goal");
					else if (f.Name.EndsWith("IconParentName")) f.SetValue(generator, "Item");
					else if (f.FieldType == typeof(GameObject)) f.SetValue(generator, Host.NewPrefab(f.Name));
					else if (f.FieldType == typeof(GameObject[])) f.SetValue(generator, new[] { Host.NewPrefab("A"), Host.NewPrefab("B"), Host.NewPrefab("C") });
				}
			}
			GemsQuestGenerator gems = (GemsQuestGenerator)endless.gemsQuestGenerator;
			gems.gems = new[] { GEM_TYPE.GEM_1A, GEM_TYPE.GEM_2B, GEM_TYPE.GEM_3C };
			gems.usedGems = new bool[3];
			ProductsQuestGenerator products = (ProductsQuestGenerator)endless.productsQuestGenerator;
			products.products = new[] { PRODUCT_TYPE.LAMP, PRODUCT_TYPE.HORN, PRODUCT_TYPE.COMB };
			products.productLvls = new[] { PRODUCT_LVL.LVL_1, PRODUCT_LVL.LVL_2, PRODUCT_LVL.LVL_3 };
			products.productIcons = new Icons[3];
			for (int i = 0; i < 3; i++)
			{
				products.productIcons[i] = new Icons { lvlIcons = new[] { Host.NewPrefab(i + "1"), Host.NewPrefab(i + "2"), Host.NewPrefab(i + "3") } };
			}
			return endless;
		}

		/// <summary>In endless mode each quest done brings a generated one: its generic briefing shows the goal and the
		/// kind's icon, the index counts on, and the kinds vary.</summary>
		[Fact]
		public void EndlessModeGeneratesTheNextQuestWithItsGoalInTheBriefing()
		{
			QuestDisplayer d = null;
			Cave.NewGame(delegate(Cave c)
			{
				d = Displayer(c);
				Generator();
				Manager.procedural = true;
				Manager.questGenerator = Endless();
			});
			System.Collections.Generic.HashSet<string> kinds = new System.Collections.Generic.HashSet<string>();
			Manager.StartNextQuest();
			World.Run(0.1f);
			for (int i = 0; i < 8; i++)
			{
				Transform briefing = Shown("Briefing").transform;
				Assert.Equal("" + Manager.GetActualQuestsGoalCount(), briefing.Find("Goal").GetComponent<SpriteText>().Text);
				Assert.True(Manager.GetActualQuestsGoalCount() > 0);
				Assert.Equal(1, briefing.Find("Item").childCount);
				Assert.Equal(i, Manager.ActualQuestIndex);
				Ok("Briefing");
				kinds.Add(d.questIconPosition.transform.GetChild(0).name);
				Manager.CheatQuestProgress();
				Complete(d);
			}
			Assert.True(kinds.Count >= 4);
			Assert.Empty(Host.Errors);
		}

		/// <summary>Generates n quests and returns them.</summary>
		private static T[] Generate<T>(AbstractQuestGenerator generator, int n) where T : AbstractQuest
		{
			T[] quests = new T[n];
			for (int i = 0; i < n; i++)
			{
				quests[i] = (T)generator.GenerateQuest();
			}
			return quests;
		}

		/// <summary>Each goal is the last plus an add within min..max (and a multiple of step).</summary>
		private static void Grows(int start, int[] goals, int min, int max, int step = 1)
		{
			foreach (int goal in goals)
			{
				Assert.InRange(goal - start, min, max);
				Assert.Equal(0, (goal - start) % step);
				start = goal;
			}
		}

		/// <summary>Goals grow by each generator's rule: money in tens, mana up to its cap, dragons and bandits by their
		/// adds; gems first give each type once (amounts within range), then any type with a growing amount; products
		/// take a type and level from their lists and the icon of both. The briefing's text is the goal.</summary>
		[Fact]
		public void GeneratorsGrowTheirGoalsByTheirRules()
		{
			World.Fresh();
			QuestGenerator endless = null;
			Host.LoadScene(delegate
			{
				new GameObject("QuestManager").AddComponent<QuestManager>();
				endless = Endless();
				((ManaQuestGenerator)endless.manaQuestGenerator).maxValue = 4;
			});
			Host.Step(0.02f);

			MakeMoneyQuest[] money = Generate<MakeMoneyQuest>(endless.moneyQuestGenerator, 12);
			Grows(100, Array.ConvertAll(money, q => q.moneyGoal), 10, 50, 10);
			Assert.Equal("" + money[11].moneyGoal, money[11].genericBriefingTextFieldText);
			Assert.Equal(11, endless.moneyQuestGenerator.ActualQuestIndex);
			int[] mana = Array.ConvertAll(Generate<CollectManaQuest>(endless.manaQuestGenerator, 12), q => q.manaGoal);
			Grows(1, mana, 0, 1);
			Assert.Equal(4, mana[11]);
			Grows(10, Array.ConvertAll(Generate<FeedDragonsQuest>(endless.feedDragonsQuestGenerator, 8), q => q.feedGoal), 2, 3);
			Grows(5, Array.ConvertAll(Generate<FendBanditsOffQuest>(endless.fendBanditsOffQuestGenerator, 8), q => q.banditsGoal), 1, 2);

			GemsQuestGenerator gemsGenerator = (GemsQuestGenerator)endless.gemsQuestGenerator;
			MakeGemsQuest[] gems = Generate<MakeGemsQuest>(gemsGenerator, 8);
			Assert.Equal(gemsGenerator.gems, gems.Take(3).Select(q => q.type).OrderBy(t => t));
			foreach (MakeGemsQuest quest in gems)
			{
				Assert.Same(gemsGenerator.gemIcons[Array.IndexOf(gemsGenerator.gems, quest.type)], quest.icon);
			}
			Assert.All(gems.Take(4), q => Assert.InRange(q.gemsGoal, 5, 10));
			Assert.False(gemsGenerator.phaseOne);
			Grows(10, Array.ConvertAll(gems.Skip(4).ToArray(), q => q.gemsGoal), 0, 1);

			ProductsQuestGenerator productsGenerator = (ProductsQuestGenerator)endless.productsQuestGenerator;
			MakeProductsQuest[] products = Generate<MakeProductsQuest>(productsGenerator, 8);
			Grows(3, Array.ConvertAll(products, q => q.numberOfArtifacts), 0, 1);
			foreach (MakeProductsQuest quest in products)
			{
				Assert.Same(productsGenerator.productIcons[Array.IndexOf(productsGenerator.products, quest.productType)]
					.lvlIcons[Array.IndexOf(productsGenerator.productLvls, quest.productLevel)], quest.icon);
				Assert.True(quest.includeHigherLevels);
			}
			Assert.Empty(Host.Errors);
		}
	}
}
