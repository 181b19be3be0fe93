/*
 * Builds the jewellery workshop into a fresh test scene and drives it through xUnit facts.
 * Workshop wires the sprites, gem labels, coin prefabs, generator and places; NewGame runs it
 * inside Cave.NewGame's build, so the scene starts with the workshop present. Each fact then adds
 * gems to the chests, swaps to the workshop (the swap is what fills the places), calls
 * ArtifactPlace actions and advances frames with World.Run so animations, FSM events and pooled
 * coins catch up. Each fact ends by checking that Host logged no errors.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The jewellery workshop (ProductHandler, ArtifactPlace, Artifact, the generator and its
	/// strategies, the gem labels, coins, cracked and locked places), and the type-restricted generator.</summary>
	public class JeweleryTests
	{
		/// <summary>
		/// The three gem kinds, in label order. Index i gets price 4 + i in Workshop (4, 5, 6), and
		/// the artifact templates' tags GEM_1..GEM_3 match them in the same order.
		/// </summary>
		internal static readonly GEM_TYPE[] Gems = { GEM_TYPE.GEM_1A, GEM_TYPE.GEM_2A, GEM_TYPE.GEM_3A };

		/// <summary>The workshop as the scene holds it: gem labels (price 4 + index, sell buttons), the gem and coin
		/// prefabs, the sprite managers, a generator of bottles and combs (10 gems an artifact, prices at cost) and
		/// that many artifact places.</summary>
		internal static ProductHandler Workshop(Cave cave, int places)
		{
			// The scene must already hold a "Jewelery" object with a JeweleryGemLabels and a
			// ProductHandler among its children, and a JeweleryGemManager somewhere; Workshop only
			// adds to them.
			GameObject jewelery = GameObject.Find("Jewelery");
			JewelerySpriteManager sprites = Cave.Child(jewelery.transform, "SpriteManager").AddComponent<JewelerySpriteManager>();
			sprites.gameObject.AddComponent<SpriteManager>();
			sprites.gemButtonPrefab = Sprite("GemButton");
			sprites.reqTextPrefab = Host.NewPrefab("ReqText");
			sprites.reqTextPrefab.AddComponent<MeshRenderer>();
			sprites.reqTextPrefab.AddComponent<SpriteTextIntChanger>();

			// Found by type across the scene rather than under "Jewelery". Its gem types and the
			// sprite prefabs built from them share one order.
			JeweleryGemManager gemSprites = UnityEngine.Object.FindObjectOfType(typeof(JeweleryGemManager)) as JeweleryGemManager;
			gemSprites.gemTypes = Gems;
			gemSprites.jeweleryGemPrefabs = Array.ConvertAll(Gems, g => Sprite("JeweleryGem" + g));
			JeweleryGemLabels labels = jewelery.GetComponentInChildren<JeweleryGemLabels>();
			labels.labels = new JeweleryGemLabel[Gems.Length];
			labels.gemLabelParticles = new Transform[Gems.Length];
			for (int i = 0; i < Gems.Length; i++)
			{
				JeweleryGemLabel label = Cave.Child(labels.transform, "Label" + Gems[i]).AddComponent<JeweleryGemLabel>();
				label.type = Gems[i];
				// The label's price is the per-gem value that artifact prices and sells are
				// measured in. For example, two GEM_1A at price 4 show as "8" in the first fact.
				label.price = 4 + i;
				label.jewelerySpriteManager = sprites;
				label.numberLabel = Cave.Child(label.transform, "Count").AddComponent<SpriteTextIntChanger>();
				label.sellButton = SellGem(label, SellGemScript.SELL_BUTTON_TYPE.ONE);
				label.sellButtonAll = SellGem(label, SellGemScript.SELL_BUTTON_TYPE.ALL);
				Cave.Fill(label, 0);
				label.priceLabel.gameObject.AddComponent<MeshRenderer>();
				labels.labels[i] = label;
				// A separate particle prefab per gem kind, each carrying an FSM, at the same index
				// as its label.
				labels.gemLabelParticles[i] = Host.NewPrefab("GemParticles" + Gems[i]).AddComponent<PlayMakerFSM>().transform;
			}

			// All four coin kinds share one shape built by Coin, so any of them can be spawned
			// into the "Misc" pool and collected by CollectCoins.
			PrefabManager prefabs = cave.ManagersObject.GetComponent<PrefabManager>();
			prefabs.silverCoin = Coin("SilverCoin");
			prefabs.goldCoin = Coin("GoldCoin");
			prefabs.goldBar = Coin("GoldBar");
			prefabs.banditEssenceCoin = Coin("EssenceCoin");

			ProductHandler handler = jewelery.GetComponentInChildren<ProductHandler>();
			ArtifactGeneratorStandard generator = Cave.Child(handler.transform, "Generator").AddComponent<ArtifactGeneratorStandard>();
			ArtifactTemplateStrategySimple templates = generator.gameObject.AddComponent<ArtifactTemplateStrategySimple>();
			// Each product type is tied to one gem tag. The fact without the generator relies on
			// this, since holding GEM_2A leads to a COMB.
			templates.templates = new Templates[] { Template(PRODUCT_TYPE.BOTTLE, ARTIFACT_TAG.GEM_1), Template(PRODUCT_TYPE.COMB, ARTIFACT_TAG.GEM_2),
				Template(PRODUCT_TYPE.STAFF, ARTIFACT_TAG.GEM_3) };
			generator.templateStrategy = templates;
			generator.gemCountStrategy = generator.gameObject.AddComponent<ArtifactGemCountStrategyConstant>();
			((ArtifactGemCountStrategyConstant)generator.gemCountStrategy).count = 10;
			generator.requirementStrategy = generator.gameObject.AddComponent<ArtifactRequirementsStrategyStandard>();
			ArtifactPriceStrategyQuestDriven price = generator.gameObject.AddComponent<ArtifactPriceStrategyQuestDriven>();
			// One FunctionConstant instance serves as all three price functions.
			price.priceInitFunction = price.profitAddFunction = price.profitMultFunction = generator.gameObject.AddComponent<FunctionConstant>();
			generator.priceStrategy = price;
			handler.artifactGenerator = generator;

			// The place count sets the array length; zero is allowed, as the coin cannon fact
			// shows.
			handler.places = new ArtifactPlace[places];
			for (int i = 0; i < places; i++)
			{
				ArtifactPlace place = Cave.Child(handler.transform, "Place" + i).AddComponent<ArtifactPlace>();
				place.jewelerySpriteManager = place.incomeCoinSpriteManager = sprites;
				Cave.Fill(place, 0);
				// The child name must match what RefreshShown looks up, since its active flag
				// tells whether the refresh button is shown.
				Cave.Child(place.patternSprite.transform, "@refreshButton");
				// The four requirement spots are reparented under the requirements object, so they
				// move and show with it.
				foreach (Transform spot in new[] { place.reqSpot1, place.reqSpot2, place.reqSpot3, place.reqSpot4 })
				{
					spot.parent = place.requirements.transform;
				}
				handler.places[i] = place;
			}
			return handler;
		}

		/// <summary>
		/// A sprite prefab: a mesh renderer plus a PackedSprite, with no collider.
		/// </summary>
		private static GameObject Sprite(string name)
		{
			GameObject prefab = Host.NewPrefab(name);
			prefab.AddComponent<MeshRenderer>();
			prefab.AddComponent<PackedSprite>();
			return prefab;
		}

		/// <summary>A sell button under the label or slot: its UIButton calls SellGemScript.OnClick.</summary>
		internal static SellGemScript SellGem(Component label, SellGemScript.SELL_BUTTON_TYPE type)
		{
			GameObject go = Cave.Child(label.transform, "Sell" + type);
			go.AddComponent<BoxCollider>();
			UIButton button = go.AddComponent<UIButton>();
			SellGemScript sell = go.AddComponent<SellGemScript>();
			sell.type = type;
			// UIButton reaches the handler by method name, so the string must match
			// SellGemScript's method. Cracked wires RestoreClicked the same way.
			button.scriptWithMethodToInvoke = sell;
			button.methodToInvoke = "OnClick";
			return sell;
		}

		/// <summary>A pooled coin: its FSM (which collects it when clicked), its body and its "view" sprite.</summary>
		private static Transform Coin(string name)
		{
			GameObject prefab = Host.NewPrefab(name);
			// The FSM, collider and body are assigned to IncomeCoin's own fields rather than left
			// for it to look up.
			IncomeCoin coin = prefab.AddComponent<IncomeCoin>();
			coin.fsm = prefab.AddComponent<PlayMakerFSM>();
			coin.sCollider = prefab.AddComponent<SphereCollider>();
			coin.rBody = prefab.AddComponent<Rigidbody>();
			Cave.Child(prefab.transform, "view").AddComponent<PackedSprite>();
			return prefab.transform;
		}

		private static Templates Template(PRODUCT_TYPE type, params ARTIFACT_TAG[] tags)
		{
			GameObject prefab = Host.NewPrefab("Artifact" + type);
			// Each artifact prefab carries a "bubbleDown" clip that is 0.3 seconds long.
			Cave.Clips(prefab, 0.3f, "bubbleDown");
			Artifact artifact = prefab.AddComponent<Artifact>();
			artifact.type = type;
			artifact.tags = tags;
			Cave.Fill(artifact, 0);
			Templates t = new Templates();
			t.type = type;
			t.templates = new Transform[] { prefab.transform };
			return t;
		}

		/// <summary>A new game (tutorial skipped) with the workshop; more runs inside the scene's build.</summary>
		internal static ProductHandler NewGame(int places, Action<Cave, ProductHandler> more = null)
		{
			ProductHandler handler = null;
			Cave.NewGame(delegate(Cave cave)
			{
				// Skipping the tutorial happens inside the build, before the game starts, so no
				// tutorial step runs in these facts.
				cave.InitialTutorial.transform.parent.GetComponent<TutorialManager>().Skipped = true;
				handler = Workshop(cave, places);
				if (more != null)
				{
					more(cave, handler);
				}
			});
			return handler;
		}

		/// <summary>Collects every coin lying in the basket, as a click on each does through its FSM.</summary>
		private static int CollectCoins()
		{
			// Only coins the "Misc" pool counts as spawned are collected, since despawned ones may
			// still sit under the group. The return value is the number collected, which the
			// night-income fact checks.
			IncomeCoin[] coins = PoolManager.Pools["Misc"].group.GetComponentsInChildren<IncomeCoin>()
				.Where(c => PoolManager.Pools["Misc"].IsSpawned(c.transform)).ToArray();
			foreach (IncomeCoin coin in coins)
			{
				coin.CollectMe();
			}
			return coins.Length;
		}

		/// <summary>Fills the place's artifact from the chests (the FSM's fill step) and lets the bar run.</summary>
		private static void Fill(ArtifactPlace place)
		{
			place.Fill();
			// 1.2 seconds lets the progress bar reach its value before the asserts read it.
			World.Run(1.2f);
		}

		[Fact]
		public void APatternBoughtIsFilledFromTheChestsUpgradedAndSoldForMoneyAndAnEssence()
		{
			ProductHandler handler = NewGame(1);
			ArtifactPlace place = handler.places[0];
			// 17 added plus the 3 the new game gives makes the 20 checked below.
			Managers.Objects.ChestManager.AddGems(GEM_TYPE.GEM_1A, 17);
			int money = Managers.Player.Money, essences = Managers.Player.Essences;

			Managers.Objects.CaveJewelerySwapManager.SwapToJewelery();
			World.Run(0.5f);
			Artifact artifact = place.ArtifactScript;
			Assert.Equal(PRODUCT_TYPE.BOTTLE, artifact.type);
			Assert.True(artifact.IsUntouched());
			Assert.Contains("ON_CLICK", place.fsm.Fsm.EventsSent);
			// Swapping alone puts an untouched BOTTLE on the place and spends no gems.
			Assert.Equal(20, Managers.Objects.ChestManager.GetNumberOfAllGemsOfType(GEM_TYPE.GEM_1A));

			place.BuyPattern();
			World.Run(0.5f);
			Assert.Equal(PRODUCT_LVL.LVL_1, artifact.ActualLvl);
			Assert.Equal(new[] { GEM_TYPE.GEM_1A }, artifact.ActualRequirements.gems);
			Assert.Equal(new[] { 2 }, artifact.ActualRequirements.counts);
			// Level 1 needs two GEM_1A at label price 4, so the pattern shows 2 × 4 = "8".
			Assert.Equal("8", place.priceText.Text);
			ProductRequirementText requirement = place.reqSpot1.GetComponentInChildren<ProductRequirementText>();
			Assert.Equal(2, requirement.Count);
			Assert.Equal(Color.green, requirement.TextMaterial.color);

			Fill(place);
			// The fill takes the two required gems: 20 → 18, and the bronze bar is full.
			Assert.Equal(18, Managers.Objects.ChestManager.GetNumberOfAllGemsOfType(GEM_TYPE.GEM_1A));
			Assert.True(artifact.Finished);
			Assert.Equal(1f, place.bronzeProgress.ActualValue);
			Assert.Contains("ARTIFACT_FINISHED", place.fsm.Fsm.EventsSent);

			place.UpgradeArtifact();
			Fill(place);
			place.UpgradeArtifact();
			Fill(place);
			Assert.Equal(PRODUCT_LVL.LVL_3, artifact.ActualLvl);
			Assert.True(artifact.Finished);
			// Levels 2 and 3 used 8 more gems in all: 18 → 10. By the third level the artifact is
			// priced at 40.
			Assert.Equal(10, Managers.Objects.ChestManager.GetNumberOfAllGemsOfType(GEM_TYPE.GEM_1A));
			int price = artifact.Price;
			Assert.Equal(40, price);

			place.SellArtifact();
			World.Run(3f);
			CollectCoins();
			// Money rises only once the dropped coins are collected. The sale also gives exactly
			// one essence and leaves a new untouched artifact in the place.
			Assert.Equal(money + price, Managers.Player.Money);
			Assert.Equal(essences + 1, Managers.Player.Essences);
			Assert.True(place.ArtifactScript.IsUntouched());
			// One ON_CLICK from the first swap and one more after the sale, when the place gets
			// its next artifact.
			Assert.Equal(2, place.fsm.Fsm.EventsSent.Count(e => e == "ON_CLICK"));
			Assert.Empty(Host.Errors);
		}

		/// <summary>A new game with that many places whose chests get those GEM_1A gems (and the 3 gift gems); in the
		/// workshop the first place's pattern is bought.</summary>
		private static ArtifactPlace FirstPattern(int places, int gems)
		{
			ProductHandler handler = NewGame(places);
			Managers.Objects.ChestManager.AddGems(GEM_TYPE.GEM_1A, gems);
			ToWorkshop();
			handler.places[0].BuyPattern();
			return handler.places[0];
		}

		/// <summary>Swaps to the workshop and lets the places fill.</summary>
		private static void ToWorkshop()
		{
			Managers.Objects.CaveJewelerySwapManager.SwapToJewelery();
			World.Run(0.5f);
		}

		[Fact]
		public void AWorkedArtifactEarnsAQuarterOfItsPriceEachNightDroppedAsCoinsInTheWorkshop()
		{
			// Two places and 17 + 3 GEM_1A; the first place holds a bought level-1 bottle.
			FirstPattern(2, 17);
			ProductHandler handler = Managers.Objects.ProductHandler.GetComponent<ProductHandler>();
			Cave c = Cave.Last;
			Managers.Objects.CaveJewelerySwapManager.SwapToCave();
			int dropped = -1;
			// The handler reports each night's drop through this event. The value is kept so the
			// test can see both the first drop (4) and the later one (0).
			handler.IncomeDroppedEvent += delegate(int value) { dropped = value; };

			c.DayAndNight();
			c.DayAndNight();
			int money = Managers.Player.Money, earned = Managers.Objects.Achievements.MoneyEarnedInNight;
			ToWorkshop();
			World.Run(1f);
			// After two nights, income of 4 is dropped on entering the workshop, and the next
			// assert finds four coins.
			Assert.Equal(4, dropped);
			IncomeCoin[] coins = PoolManager.Pools["Misc"].group.GetComponentsInChildren<IncomeCoin>();
			// The first coin is moved far below the workshop. On leaving, only that coin's FSM
			// gets COIN_CATCHED, as the following array assert shows.
			coins[0].transform.position = new Vector3(0, -30, 0);
			Managers.Objects.CaveJewelerySwapManager.SwapToCave();
			Assert.Equal(new[] { true, false, false, false }, Array.ConvertAll(coins, coin => coin.fsm.Fsm.EventsSent.Contains("COIN_CATCHED")));
			// All four coins are still spawned after the swap, and each is worth 1, so money and
			// night earnings both rise by 4.
			Assert.Equal(4, CollectCoins());
			Assert.Equal(money + 4, Managers.Player.Money);
			Assert.Equal(earned + 4, Managers.Objects.Achievements.MoneyEarnedInNight);
			ToWorkshop();
			// A second visit drops nothing, so income is not paid twice for the same nights.
			Assert.Equal(0, dropped);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void ACoinCannonFiresOneKindOfCoinThatCountsAsMoneyButNotAsWorkshopIncome()
		{
			CoinCannon cannon = null;
			NewGame(0, delegate(Cave cave, ProductHandler handler)
			{
				cannon = new GameObject("CoinCannon").AddComponent<CoinCannon>();
				cannon.coinSpriteManager = cannon.gameObject.AddComponent<SpriteManager>();
				// A probability of 1 makes every fired coin gold.
				cannon.goldCoinProbability = 1f;
			});
			int money = Managers.Player.Money, earned = Managers.Objects.Achievements.MoneyEarnedInNight;

			cannon.FireCoins();
			World.Run(2f);
			IncomeCoin[] coins = PoolManager.Pools["Misc"].group.GetComponentsInChildren<IncomeCoin>();
			// The cannon fires between 5 and 10 coins, each a gold coin worth 5.
			Assert.InRange(coins.Length, 5, 10);
			Assert.All(coins, coin => Assert.Equal(5, coin.Value));
			Assert.All(coins, coin => Assert.StartsWith("GoldCoin", coin.name));
			CollectCoins();
			// Cannon coins add 5 each to money but leave the night earnings as they were, unlike
			// workshop income.
			Assert.Equal(money + 5 * coins.Length, Managers.Player.Money);
			Assert.Equal(earned, Managers.Objects.Achievements.MoneyEarnedInNight);
			Assert.Empty(Host.Errors);
		}

		/// <summary>The cover over the place: its button calls RestoreClicked.</summary>
		private static JeweleryPlaceCracked Cracked(ArtifactPlace place, int price)
		{
			// A cracked place starts non-operational. Its cover is a sibling of the place, not a
			// child, so it can stay active while the place is hidden.
			place.operational = false;
			GameObject go = Cave.Child(place.transform.parent, "Cracked" + place.name);
			UIButton button = go.AddComponent<UIButton>();
			JeweleryPlaceCracked cracked = go.AddComponent<JeweleryPlaceCracked>();
			button.scriptWithMethodToInvoke = cracked;
			button.methodToInvoke = "RestoreClicked";
			cracked.place = place;
			cracked.price = price;
			Cave.Fill(cracked, 0);
			return cracked;
		}

		[Fact]
		public void ACrackedPlaceIsRestoredForItsPriceAndFilledButNotWithoutTheMoney()
		{
			JeweleryPlaceCracked cracked = null;
			ProductHandler handler = NewGame(2, delegate(Cave cave, ProductHandler h)
			{
				cracked = Cracked(h.places[1], 50);
				// One below the price of 50, so the first click must be refused.
				cave.ManagersObject.GetComponent<PlayerManager>().Money = 49;
			});
			ArtifactPlace place = handler.places[1];
			ToWorkshop();
			Assert.Equal("50", cracked.priceText.Text);
			Assert.False(place.gameObject.active);
			Assert.True(place.Empty);

			EZHost.Click(cracked.GetComponent<UIButton>());
			World.Run(0.1f);
			// A refused restore keeps the money and the place closed, and spawns two particle
			// objects into the "Particles" pool.
			Assert.Equal(49, Managers.Player.Money);
			Assert.False(place.Operational);
			Assert.Equal(2, PoolManager.Pools["Particles"].group.childCount);

			Managers.Player.Money = 60;
			EZHost.Click(cracked.GetComponent<UIButton>());
			World.Run(0.2f);
			// With 60, the restore costs exactly 50 (60 → 10), hides the cover, marks it restored
			// in the save and gives the place an artifact.
			Assert.Equal(10, Managers.Player.Money);
			Assert.True(place.Operational);
			Assert.True(place.gameObject.active);
			Assert.False(cracked.gameObject.active);
			Assert.True(cracked.restoredSave);
			Assert.False(place.Empty);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void ALockedPlaceOpensOnTheNextWorkshopVisitOnlyOnceItsAchievementIsEarned()
		{
			// Runs the whole new game twice, once with the achievement not earned and once earned,
			// so both outcomes are checked from fresh scenes.
			foreach (bool earned in new[] { false, true })
			{
				JeweleryPlaceLocked locked = null;
				ProductHandler handler = NewGame(2, delegate(Cave cave, ProductHandler h)
				{
					h.places[1].operational = false;
					locked = Cave.Child(h.transform, "Locked").AddComponent<JeweleryPlaceLocked>();
					locked.place = h.places[1];
					((AchievementManager)UnityEngine.Object.FindObjectOfType(typeof(AchievementManager))).JeweleryPlaceUnlockedAchievement = earned;
				});
				ArtifactPlace place = handler.places[1];
				// Before any visit the lock is shown only when the achievement is missing, and the
				// place stays hidden in both cases.
				Assert.Equal(!earned, locked.gameObject.active);
				Assert.False(place.gameObject.active);
				ToWorkshop();
				Assert.Equal(earned, place.Operational);
				Assert.Equal(earned, place.gameObject.active);
				Assert.Equal(!earned, place.Empty);
				// After the visit the swap manager holds no pending achievement place in either
				// case.
				Assert.Null(Managers.Objects.CaveJewelerySwapManager.achievementPlace);
			}
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void GemLabelsShowFromTheFirstGemOwnedAndCountWhatTheChestsHold()
		{
			NewGame(1);
			JeweleryGemLabel label = Managers.Objects.JeweleryGemLabels.labels[1];
			SpriteText count = label.numberLabel.GetComponent<SpriteText>();
			// Label 1 is GEM_2A at price 4 + 1 = 5. With none owned, the price text is set but its
			// renderer and sell button start disabled.
			Assert.False(label.priceLabel.GetComponent<MeshRenderer>().enabled);
			Assert.False(label.sellButton.GetComponent<UIButton>().enabled);
			Assert.Equal("5", label.priceLabel.Text);

			Managers.Objects.ChestManager.AddGems(GEM_TYPE.GEM_2A, 3);
			ToWorkshop();
			World.Run(3f);
			// After three GEM_2A are added and the workshop visited, the count reads 3 and the
			// label shows its price, an enabled sell button and a gem sprite.
			Assert.Equal("3", count.Text);
			Assert.True(label.priceLabel.GetComponent<MeshRenderer>().enabled);
			Assert.True(label.sellButton.GetComponent<UIButton>().controlIsEnabled);
			Assert.NotNull(label.GetComponentInChildren<PackedSprite>());

			Managers.Objects.ChestManager.RemoveGems(GEM_TYPE.GEM_2A, 3);
			Managers.Objects.JeweleryGemLabels.UpdateJeweleryGems();
			World.Run(3f);
			// Once owned, the price stays shown even at zero gems, while both sell buttons are
			// disabled.
			Assert.Equal("0", count.Text);
			Assert.True(label.priceLabel.GetComponent<MeshRenderer>().enabled);
			Assert.False(label.sellButton.GetComponent<UIButton>().controlIsEnabled);
			Assert.False(label.sellButtonAll.GetComponent<UIButton>().controlIsEnabled);
			Assert.Empty(Host.Errors);
		}

		private static bool RefreshShown(ArtifactPlace place)
		{
			// Reads the button's active flag; the button itself is the child Workshop created
			// under the pattern sprite.
			return place.patternSprite.transform.Find("@refreshButton").gameObject.active;
		}

		/// <summary>The refresh button's click: the place asks for an artifact of another type.</summary>
		private static void Refill(ArtifactPlace place)
		{
			place.RefillMe();
			World.Run(0.2f);
		}

		[Fact]
		public void TheRefreshButtonOffersAnArtifactOfAnotherTypeOnlyWhileTwoTypesAreAvailable()
		{
			ProductHandler handler = NewGame(1);
			ArtifactPlace place = handler.places[0];
			ToWorkshop();
			Assert.Equal(PRODUCT_TYPE.BOTTLE, place.ArtifactScript.type);
			Assert.False(RefreshShown(place));

			// A second available artifact type is what makes the refresh button appear, after the
			// cave-and-back swap.
			Managers.Player.AddAvailableArtifact();
			Managers.Objects.CaveJewelerySwapManager.SwapToCave();
			ToWorkshop();
			PRODUCT_TYPE type = place.ArtifactScript.type;
			Assert.True(RefreshShown(place));
			Assert.False(handler.artifactGenerator.TypeRestricted);
			// Four refills in a row each change the type and give an untouched artifact, without
			// switching the generator into type-restricted mode.
			for (int i = 0; i < 4; i++)
			{
				Refill(place);
				Assert.NotEqual(type, place.ArtifactScript.type);
				type = place.ArtifactScript.type;
				Assert.True(place.ArtifactScript.IsUntouched());
			}
			Assert.False(handler.artifactGenerator.TypeRestricted);

			// After a pattern is bought, a refill leaves the bought level-1 artifact in place.
			place.BuyPattern();
			Refill(place);
			Assert.Equal(PRODUCT_LVL.LVL_1, place.ArtifactScript.ActualLvl);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void ARequirementShowsGreenYellowOrRedByTheGemsAtHandAndLeavesOnceMet()
		{
			// 17 + 3 = 20 GEM_1A with a level-1 need of 2.
			ArtifactPlace place = FirstPattern(1, 17);
			World.Run(0.5f);
			ProductRequirementText requirement = place.reqSpot1.GetComponentInChildren<ProductRequirementText>();
			Assert.Equal(GEM_TYPE.GEM_1A, requirement.gemType);
			Assert.Equal(Color.green, requirement.TextMaterial.color);

			// 20 − 19 = 1 held against a need of 2 turns the text yellow; 0 held turns it red.
			Managers.Objects.ChestManager.RemoveGems(GEM_TYPE.GEM_1A, 19);
			Assert.Equal(Color.yellow, requirement.TextMaterial.color);
			Managers.Objects.ChestManager.RemoveGems(GEM_TYPE.GEM_1A, 1);
			Assert.Equal(Color.red, requirement.TextMaterial.color);

			Managers.Objects.ChestManager.AddGems(GEM_TYPE.GEM_1A, 1);
			// Holding 1 fills half: the need drops to 1 and the bronze bar reads 0.5, without
			// finishing the artifact.
			Fill(place);
			Assert.Equal(1, requirement.Count);
			Assert.Equal("1", requirement.TextChanger.GetComponent<SpriteText>().Text);
			Assert.Equal(0.5f, place.bronzeProgress.ActualValue);
			Assert.Contains("ARTIFACT_NOT_FINISHED", place.fsm.Fsm.EventsSent);
			// 5 held; the fill takes the last 1, leaving 4. The finished requirement text survives
			// briefly, then is destroyed after about 3 seconds, and its spot is left empty.
			Managers.Objects.ChestManager.AddGems(GEM_TYPE.GEM_1A, 5);
			Fill(place);
			Assert.True(requirement != null);
			World.Run(3.1f);
			Assert.True(requirement == null);
			Assert.Equal(0, place.reqSpot1.childCount);
			Assert.Equal(4, Managers.Objects.ChestManager.GetNumberOfAllGemsOfType(GEM_TYPE.GEM_1A));
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void WithoutTheGeneratorTheLastEmptyPlaceGetsAnArtifactOfThePlayersMostHeldGemAndRefreshAvoidsItsType()
		{
			ProductHandler handler = NewGame(3, delegate(Cave cave, ProductHandler h)
			{
				// With the generator off, artifacts come from the set built from the same three
				// template prefabs, registered on the QuestManager.
				h.useArtifactGenerator = false;
				ArtifactSet set = Cave.Child(h.transform, "Set").AddComponent<ArtifactSet>();
				set.artifactPrefabs = Array.ConvertAll(((ArtifactTemplateStrategySimple)((ArtifactGeneratorStandard)h.artifactGenerator).templateStrategy).templates, t => t.templates[0]);
				GameObject.Find("QuestManager").GetComponent<QuestManager>().artifactSets = new[] { set };
			});
			// GEM_2A becomes the most held gem, so the last empty place (index 2) gets the COMB
			// tied to GEM_2, and a refill moves it off COMB.
			Managers.Objects.ChestManager.AddGems(GEM_TYPE.GEM_2A, 10);
			ToWorkshop();
			Assert.All(handler.places, p => Assert.True(p.ArtifactScript.IsUntouched()));
			ArtifactPlace place = handler.places[2];
			Assert.Equal(PRODUCT_TYPE.COMB, place.ArtifactScript.type);
			Assert.True(RefreshShown(place));

			Refill(place);
			Assert.NotEqual(PRODUCT_TYPE.COMB, place.ArtifactScript.type);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void RequirementsTakeTheMostPlentifulGemsInProportionAndLeaveOutARestrictedGem()
		{
			ProductHandler handler = NewGame(1, delegate(Cave cave, ProductHandler h)
			{
				ArtifactGeneratorStandard generator = (ArtifactGeneratorStandard)h.artifactGenerator;
				((ArtifactGemCountStrategyConstant)generator.gemCountStrategy).count = 30;
				ArtifactRequirementsStrategyStandard requirements = (ArtifactRequirementsStrategyStandard)generator.requirementStrategy;
				// Exactly three gem kinds at level 1, so all three held kinds must appear.
				requirements.gemTypesLvl1Min = requirements.gemTypesLvl1Max = 3;
			});
			ArtifactPlace place = handler.places[0];
			// Held: 15 GEM_1A (with the 3 from the new game), 10 GEM_2A and 5 GEM_3A. The level-1
			// counts follow that order as 3, 2, 1.
			Managers.Objects.ChestManager.AddGems(GEM_TYPE.GEM_1A, 12);
			Managers.Objects.ChestManager.AddGems(GEM_TYPE.GEM_2A, 10);
			Managers.Objects.ChestManager.AddGems(GEM_TYPE.GEM_3A, 5);
			ToWorkshop();
			place.BuyPattern();
			Artifact artifact = place.ArtifactScript;
			Assert.Equal(Gems, artifact.ActualRequirements.gems);
			Assert.Equal(new[] { 3, 2, 1 }, artifact.ActualRequirements.counts);
			// The price is the counts times the label prices: 3·4 + 2·5 + 1·6 = 28.
			Assert.Equal(3 * 4 + 2 * 5 + 1 * 6, artifact.Price);

			// Once GEM_1A is restricted, the next level's requirements use only GEM_2A and GEM_3A
			// (6 and 3), keeping their order by amount.
			handler.RestrictGem(GEM_TYPE.GEM_1A);
			Fill(place);
			place.UpgradeArtifact();
			Assert.Equal(new[] { GEM_TYPE.GEM_2A, GEM_TYPE.GEM_3A }, artifact.ActualRequirements.gems);
			Assert.Equal(new[] { 6, 3 }, artifact.ActualRequirements.counts);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void LeavingGivesBackEveryGemOfFinishedLevelsAndWhatTheCurrentLevelUsed()
		{
			// 12 + 3 = 15 GEM_1A. The level-1 fill uses 2, leaving 13.
			ArtifactPlace place = FirstPattern(2, 12);
			Fill(place);
			place.UpgradeArtifact();
			// 13 − 12 = 1 is left for level 2, whose fill uses it and leaves 2 still needed, so
			// the chests hold no GEM_1A.
			Managers.Objects.ChestManager.RemoveGems(GEM_TYPE.GEM_1A, 12);
			Fill(place);
			Assert.Equal(new[] { 2 }, place.ArtifactScript.ActualRequirements.counts);
			Assert.False(Managers.Objects.ChestManager.ExistsGem(GEM_TYPE.GEM_1A));

			Managers.Objects.ProductHandler.GetComponent<ProductHandler>().ReturnUsedGemsIntoChests();
			// The return gives back level 1's 2 plus the 1 used at level 2, so the chests hold 3,
			// all of them GEM_1A.
			Assert.Equal(3, Managers.Objects.ChestManager.GetNumberOfAllGemsOfType(GEM_TYPE.GEM_1A));
			Assert.Equal(3, Managers.Objects.ChestManager.GetNumberOfAllGems());
			Assert.Empty(Host.Errors);
		}
	}
}
