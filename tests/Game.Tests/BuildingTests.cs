/*
 * Tests buying from the shop tabs in a new cave game built by Cave.NewGame, with the tutorial
 * skipped and a chosen amount of money. Each test's setup delegate runs inside the scene build: it
 * marks prefabs as buyable and adds a Buy*Button with a price list to one of GUIManager's tabs.
 * Press clicks a tab through EZHost and runs the world briefly. Place clicks the item being bought
 * where it stands. The tests then check money, the managers' registries, pooled info texts and
 * markers, and the tab's next price, and every test expects no host errors.
 */
using System;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>Building from the shop tabs (TabButton, the Buy*Buttons, BuyableItem, BuyingManager).</summary>
	public class BuildingTests
	{
		/// <summary>A new game (tutorial skipped) with that money; more adds the tabs' buy scripts.</summary>
		private static Cave NewGame(int money, Action<Cave, GUIManager> more)
		{
			// The delegate runs inside Build, so the money and the tabs are in place before
			// NewGame's two settling seconds.
			return Cave.NewGame(delegate(Cave cave)
			{
				cave.InitialTutorial.transform.parent.GetComponent<TutorialManager>().Skipped = true;
				cave.ManagersObject.GetComponent<PlayerManager>().Money = money;
				more(cave, cave.ManagersObject.GetComponent<GUIManager>());
			});
		}

		/// <summary>The tab sells with T: its button calls TabButton.OnClick, as the scene wires it.</summary>
		private static T Tab<T>(TabButton tab, params int[] prices) where T : BuyButton
		{
			tab.tabButton.scriptWithMethodToInvoke = tab;
			tab.tabButton.methodToInvoke = "OnClick";
			// The asserts show the tab displaying prices[n], where n is how many of its kind the
			// cave already holds, capped at the last entry. For example, a new game's one chest
			// makes 15, 25, 40 show 25, and a third tree still shows 24 of 2, 12, 24.
			tab.prices = prices;
			return tab.gameObject.AddComponent<T>();
		}

		/// <summary>What the shop sells: the prefab gets its BuyableItem.</summary>
		private static GameObject Buyable(GameObject prefab)
		{
			// Cave's Buildable prefabs carry no BuyableItem, so each test adds one to what its tab
			// sells.
			prefab.AddComponent<BuyableItem>();
			return prefab;
		}

		private static void Press(TabButton tab)
		{
			EZHost.Click(tab.tabButton);
			World.Run(0.1f);
		}

		/// <summary>The active instances of the prefab in the pool.</summary>
		private static Transform[] Spawned(string pool, string prefab)
		{
			// Only active, direct children of the pool's group count, so despawned instances left
			// under the group are skipped. The name prefix matches the pooled clones' names.
			return Array.FindAll(PoolManager.Pools[pool].group.GetComponentsInChildren<Transform>(),
				t => t.parent == PoolManager.Pools[pool].group && t.name.StartsWith(prefab) && t.gameObject.active);
		}

		private static string Text(Transform info)
		{
			return info.GetComponentInChildren<SpriteText>().Text;
		}

		[Fact]
		public void ABoughtChestFollowsTheCursorUntilPlacedThenCostsItsPriceAndIsRegistered()
		{
			NewGame(100, delegate(Cave cave, GUIManager gui)
			{
				Buyable(cave.ManagersObject.GetComponent<PrefabManager>().chestPrefab);
				Tab<BuyChestButton>(gui.buyChestButton, 15, 25, 40);
			});
			TabButton tab = Managers.Gui.buyChestButton;
			Assert.Equal("25", tab.priceText.Text);

			Press(tab);
			Assert.True(Managers.Objects.BuyingManager.IsBuying);
			Assert.True(Managers.Objects.EditManager.InEditMode);
			GameObject chest = Managers.Objects.BuyingManager.BuyingItem.gameObject;
			Host.MousePosition = new Vector3(3.2f, -2.7f, 0);
			World.Run(0.1f);
			// The mouse at (3.2, -2.7) is expected to put the chest at (3, -3), so the followed
			// position is asserted rounded to whole units.
			Assert.Equal(3f, chest.transform.position.x, 3);
			Assert.Equal(-3f, chest.transform.position.y, 3);

			Host.Click(chest);
			World.Run(0.1f);
			Assert.False(Managers.Objects.BuyingManager.IsBuying);
			Assert.False(Managers.Objects.EditManager.InEditMode);
			// 100 minus the price of 25 gives 75. The count of two includes the chest the new game
			// starts with.
			Assert.Equal(75, Managers.Player.Money);
			Assert.Equal(2, Managers.Objects.ChestManager.GetAllCaveChests().Count);
			Assert.Contains(chest, Managers.Objects.ChestManager.GetAllCaveChests());
			Assert.Same(Managers.Objects.ChestManager.Chests.transform, chest.transform.parent);
			Assert.Equal(3f, chest.transform.position.x, 3);
			Assert.Equal("40", tab.priceText.Text);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void WithoutTheMoneyTheTabRefusesWithItsTextAndMarkerAndEverySecondTimeShowsWhereToEarn()
		{
			// Nine money against a price of 10 makes every press a refusal.
			NewGame(9, (cave, gui) => Tab<BuyChestButton>(gui.buyChestButton, 10));
			TabButton tab = Managers.Gui.buyChestButton;
			tab.transform.position = new Vector3(5, -10, 0);
			Managers.Gui.moneyTopPanel.position = new Vector3(-20, 12, 0);

			Press(tab);
			Assert.False(Managers.Objects.BuyingManager.IsBuying);
			Assert.True(Managers.Audio.Deny.isPlaying);
			Transform info = Assert.Single(Spawned("Texts", "InfoTextBig"));
			Assert.Equal("Not enough money!", Text(info));
			// With the tab at (5, -10, 0), the text is expected two units above it at z -1.
			Assert.Equal(new Vector3(5, -8, -1), info.position);
			// With the money panel at (-20, 12, 0), the marker is expected offset by (2.25, 0.25,
			// -1).
			Assert.Equal(new Vector3(-17.75f, 12.25f, -1), Assert.Single(Spawned("Particles", "GUIMarker")).position);
			Assert.Empty(Spawned("Misc", "hereMakeMoneyArrow"));

			// The arrow to where money is earned appears only on this second refusal.
			Press(tab);
			Assert.Single(Spawned("Misc", "hereMakeMoneyArrow"));
			Assert.Equal(9, Managers.Player.Money);
			Assert.Single(Managers.Objects.ChestManager.GetAllCaveChests());
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void AFullCaveRefusesACreatureUntilExpandedAndACancelledNestIsRemovedUnpaid()
		{
			NewGame(100, (cave, gui) => Tab<BuyDragonButton>(gui.buyDragon1Button, 5, 30, 60).nestPrefab = Buyable(cave.NestPrefab));
			TabButton tab = Managers.Gui.buyDragon1Button;
			Assert.Equal("30", tab.priceText.Text);
			// A cap of 1 with the game's starting nest makes the cave full.
			Managers.Player.CavePopulationCap = 1;

			Press(tab);
			Assert.False(Managers.Objects.BuyingManager.IsBuying);
			Assert.Equal("Expand your cave first!", Text(Assert.Single(Spawned("Texts", "InfoTextBig"))));
			Assert.Single(Spawned("Particles", "GUIMarker"));
			Press(tab);
			// The second refused press is expected to send "Clicked" to the imp info FSM.
			Assert.Contains("Clicked", Managers.Gui.impInfoFSM.Fsm.EventsSent);

			Managers.Player.CavePopulationCap = 3;
			Press(tab);
			GameObject nest = Managers.Objects.BuyingManager.BuyingItem.gameObject;
			// Pressing the tab again while buying cancels the purchase. After the next run the
			// nest is destroyed, so the engine's null check is true.
			Press(tab);
			Assert.False(Managers.Objects.BuyingManager.IsBuying);
			World.Run(0.1f);
			Assert.True(nest == null);

			Press(tab);
			nest = Managers.Objects.BuyingManager.BuyingItem.gameObject;
			Host.PressKey("escape");
			World.Run(0.3f);
			// The first escape is expected not to end buying; only the second does.
			Assert.True(Managers.Objects.BuyingManager.IsBuying);
			Host.PressKey("escape");
			World.Run(0.1f);
			Assert.False(Managers.Objects.BuyingManager.IsBuying);
			Assert.False(Managers.Objects.EditManager.InEditMode);
			Assert.True(nest == null);
			// A cancelled nest costs nothing, and only the starting nest remains.
			Assert.Equal(100, Managers.Player.Money);
			Assert.Single(Managers.Objects.DragonManager.GetAllNests());

			Press(tab);
			Host.Click(Managers.Objects.BuyingManager.BuyingItem.gameObject);
			World.Run(0.1f);
			// 100 - 30 = 70, and with two nests the tab moves to the third price, 60.
			Assert.Equal(70, Managers.Player.Money);
			Assert.Equal(2, Managers.Objects.DragonManager.GetAllNests().Length);
			Assert.Equal("60", tab.priceText.Text);
			Assert.Empty(Host.Errors);
		}

		/// <summary>Places the item being bought where it is.</summary>
		private static GameObject Place()
		{
			GameObject item = Managers.Objects.BuyingManager.BuyingItem.gameObject;
			Host.Click(item);
			World.Run(0.1f);
			return item;
		}

		[Fact]
		public void RacksAndTreesArePricedByHowManyStandAndABoughtRackIsFilled()
		{
			NewGame(100, delegate(Cave cave, GUIManager gui)
			{
				PrefabManager prefabs = cave.ManagersObject.GetComponent<PrefabManager>();
				Buyable(prefabs.foodRackPrefab);
				Buyable(prefabs.manaTreePrefab);
				Tab<BuyFoodRackButton>(gui.buyFoodRackButton, 1, 20, 35);
				Tab<BuyManaRackButton>(gui.buyManaTreeButton, 2, 12, 24);
			});
			TabButton racks = Managers.Gui.buyFoodRackButton, trees = Managers.Gui.buyManaTreeButton;
			Assert.Equal("20", racks.priceText.Text);
			Assert.Equal("12", trees.priceText.Text);

			Press(racks);
			FoodRack rack = Place().GetComponent<FoodRack>();
			Assert.Equal(80, Managers.Player.Money);
			Assert.Contains(rack.gameObject, Managers.Food.GetAllFoodRacks());
			// A rack bought from the shop is expected to be full at once and sellable.
			Assert.True(rack.IsFull());
			Assert.True(rack.GetComponent<SellableItem>().Sellable);
			Assert.Equal("35", racks.priceText.Text);

			Press(trees);
			ManaTree tree = Place().GetComponent<ManaTree>();
			Assert.Equal(68, Managers.Player.Money);
			Assert.Contains(tree, Managers.Mana.GetAllManaTrees());
			Assert.Equal("24", trees.priceText.Text);
			Press(trees);
			Place();
			// The third tree's price stays 24 because 24 is the last entry of the list; money goes
			// 68 - 24 = 44.
			Assert.Equal("24", trees.priceText.Text);
			Assert.Equal(44, Managers.Player.Money);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void ALockedTabShowsItsLockTakesNoClickAndStaysLockedOnRefreshUntilEnabled()
		{
			NewGame(100, delegate(Cave cave, GUIManager gui)
			{
				// Set before InitializationManager runs, so the troll tab starts locked.
				cave.Init.trollEnabled = false;
				Tab<BuyTrollButton>(gui.buyTrollButton, 10);
			});
			TabButton tab = Managers.Gui.buyTrollButton;
			Assert.True(tab.Locked);
			Assert.True(tab.lockImage.enabled);
			Assert.False(tab.tabButton.controlIsEnabled);

			Press(tab);
			Assert.False(Managers.Objects.BuyingManager.IsBuying);
			// Bringing the panel forward and refreshing the tab are both expected to leave the
			// lock in place.
			Managers.Gui.BringCreaturesPanelForward();
			tab.Refresh();
			Assert.True(tab.Locked);
			Assert.False(tab.tabButton.controlIsEnabled);

			// Enabling trolls on the player unlocks the tab with no Refresh call.
			Managers.Player.TrollEnabled = true;
			Assert.False(tab.lockImage.enabled);
			Assert.True(tab.tabButton.controlIsEnabled);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void TheChefTabSellsOutOnceAChefIsPlacedAndReopensWhenHeIsSold()
		{
			NewGame(100, delegate(Cave cave, GUIManager gui)
			{
				Buyable(cave.ManagersObject.GetComponent<PrefabManager>().chefPrefab);
				Tab<BuyChefButton>(gui.buyChefButton, 25);
			});
			TabButton tab = Managers.Gui.buyChefButton;
			Assert.False(tab.SoldOut);

			Press(tab);
			GameObject chef = Place();
			Assert.Equal(75, Managers.Player.Money);
			Assert.True(tab.SoldOut);
			Assert.True(tab.soldOutText.gameObject.active);
			Assert.False(tab.tabButton.controlIsEnabled);

			// Selling the chef destroys him and is expected to reopen the sold-out tab.
			chef.GetComponent<SellableItem>().Sell();
			World.Run(0.1f);
			Assert.True(chef == null);
			Assert.False(tab.SoldOut);
			Assert.True(tab.tabButton.controlIsEnabled);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void GremlinAndFrogNestsArePricedByTheirOwnCountsTillTheFullCaveRefusesThem()
		{
			NewGame(100, delegate(Cave cave, GUIManager gui)
			{
				Creatures.Shop<BuyGremlinButton>(gui.buyGremlinButton, Creatures.Nest(Creatures.Gremlin()), 10, 20, 30);
				Creatures.Shop<BuyFrogButton>(gui.buyFrogButton, Creatures.Nest(Creatures.Frog()), 5, 15, 25);
			});
			TabButton gremlins = Managers.Gui.buyGremlinButton, frogs = Managers.Gui.buyFrogButton;

			// Gremlins and frogs are priced by separate counts: a gremlin moves its own price from
			// 10 to 20 while frogs still show 5.
			Assert.NotNull(Creatures.Buy(gremlins));
			Assert.Equal("20", gremlins.priceText.Text);
			Assert.Equal("5", frogs.priceText.Text);
			Assert.NotNull(Creatures.Buy(frogs));
			Assert.Equal("15", frogs.priceText.Text);
			// 100 - 10 - 5 = 85, and two creatures fill the cave.
			Assert.Equal(85, Managers.Player.Money);
			Assert.True(Managers.Player.CavePopulationMaxed);

			// A full cave refuses the next gremlin, so no item is returned and the money stays at
			// 85.
			Assert.Null(Creatures.Buy(gremlins));
			Assert.Equal("Expand your cave first!", Text(Assert.Single(Spawned("Texts", "InfoTextBig"))));
			Assert.Equal(85, Managers.Player.Money);
			Assert.Empty(Host.Errors);
		}
	}
}
