/*
 * Tests selling and its cursor. The sell button turns on selling and edit mode, and clicking an
 * item opens a confirm board showing its price. OK pays the price and destroys the item, while
 * Cancel keeps it. The last chest, rack or tree can't be sold. Gems sell from jewelry labels or a
 * slot. NewGame wires the sell button, board, prices and cursor prefabs before the game starts.
 * Bought, Sell, Press, Board and Cursor then drive clicks, advance world time and find what is
 * shown.
 */
using System;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>Selling (SellButton, SellingManager, SellableItem, ReallySellBoard, SellGemScript), and
	/// the cursor over a sellable item.</summary>
	public class SellingTests
	{
		/// <summary>A new game (tutorial skipped) whose sell button, sell board and cursors are wired as in the scene;
		/// chests sell for 30.</summary>
		private static Cave NewGame(Action<Cave> more = null)
		{
			return Cave.NewGame(delegate(Cave cave)
			{
				cave.InitialTutorial.transform.parent.GetComponent<TutorialManager>().Skipped = true;
				UIButton sell = cave.ManagersObject.GetComponent<GUIManager>().sellButton;
				// The sell button calls OnClick on a SellButton added to its own object.
				sell.scriptWithMethodToInvoke = sell.gameObject.AddComponent<SellButton>();
				sell.methodToInvoke = "OnClick";
				// The board's "@OKButton" and "@CancelButton" children are the names BoardButton
				// looks up.
				GameObject board = Cave.Dialog("ReallySellBoard", null, "@OKButton", "@CancelButton");
				board.AddComponent<ReallySellBoard>();
				Cave.Child(board.transform, "@priceLabel").AddComponent<SpriteText>();
				PrefabManager prefabs = cave.ManagersObject.GetComponent<PrefabManager>();
				// The game spawns copies of this board, found later as "ReallySellBoard(Clone)".
				prefabs.reallySellBoard = board.transform;
				// With these prices, selling one rack and one tree gives 12 + 7 = 19.
				prefabs.chestPrefab.GetComponent<SellableItem>().price = 30;
				prefabs.foodRackPrefab.GetComponent<SellableItem>().price = 12;
				prefabs.manaTreePrefab.GetComponent<SellableItem>().price = 7;
				CursorManager cursors = UnityEngine.Object.FindObjectOfType(typeof(CursorManager)) as CursorManager;
				// These prefab names make Cursor read "DefaultCursor(Clone)" or
				// "SellCursor(Clone)".
				cursors.defaultCursorPrefab = Host.NewPrefab("DefaultCursor");
				cursors.sellCursorPrefab = Host.NewPrefab("SellCursor");
				if (more != null)
				{
					more(cave);
				}
			});
		}

		/// <summary>Another of the prefab, as one bought is told once placed.</summary>
		private static GameObject Bought(GameObject prefab)
		{
			GameObject item = (GameObject)UnityEngine.Object.Instantiate(prefab);
			// Lets the copy start before it gets the message a purchased item gets.
			World.Run(0.1f);
			item.SendMessage("ItemBought");
			return item;
		}

		/// <summary>Clicks the item in selling mode and, once the board's buttons are on, the board's button.</summary>
		private static void Sell(GameObject item, string button = "@OKButton")
		{
			Host.Click(item);
			// Waits 0.8 s so the board's buttons are on before one is pressed; the first test
			// spends the same 0.1 + 0.7 s.
			World.Run(0.8f);
			Press(BoardButton(button));
		}

		private static void Press(UIButton button)
		{
			EZHost.Click(button);
			World.Run(0.1f);
		}

		private static Transform Board()
		{
			GameObject board = GameObject.Find("ReallySellBoard(Clone)");
			// Null both when no board exists and when it is inactive, so one assert covers a
			// destroyed or a hidden board.
			return board != null && board.active ? board.transform : null;
		}

		private static UIButton BoardButton(string name)
		{
			return Board().Find(name).GetComponent<UIButton>();
		}

		private static string Cursor()
		{
			// The handler's first child is the cursor shown.
			return CursorManager.Instance.cursorHandler.transform.GetChild(0).name;
		}

		[Fact]
		public void OkOnTheBoardSellsAChestForItsPriceAndTheLastChestCannotBeSold()
		{
			NewGame();
			GameObject chest = Bought(Managers.Prefabs.chestPrefab);
			// The chest the game starts with, which stays after the bought one is sold.
			GameObject first = Managers.Objects.ChestManager.GetAllCaveChests()[0];
			int money = Managers.Player.Money;

			Press(Managers.Gui.sellButton);
			Assert.True(Managers.Objects.SellingManager.Selling);
			Assert.True(Managers.Objects.EditManager.InEditMode);
			Host.Click(chest);
			World.Run(0.1f);
			Assert.Equal("30", Board().Find("@priceLabel").GetComponent<SpriteText>().Text);
			Assert.False(Managers.Gui.IsGUIEnabled);
			// A second click while the board is up must not open another board.
			Host.Click(chest);
			Assert.Single(GameObject.FindObjectsOfType(typeof(ReallySellBoard)));

			World.Run(0.7f);
			Press(BoardButton("@OKButton"));
			Assert.Equal(money + 30, Managers.Player.Money);
			// Unity overloads == so a destroyed object equals null; Assert.Null would fail because
			// the reference itself isn't null.
			Assert.True(chest == null);
			Assert.Null(Board());
			Assert.True(Managers.Gui.IsGUIEnabled);
			Assert.False(Managers.Objects.SellingManager.ReallySellShown);
			Assert.Equal(new[] { first }, Managers.Objects.ChestManager.GetAllCaveChests());
			// The one remaining chest is marked unsellable, so the next click shows only the
			// "can't sell" text.
			Assert.False(first.GetComponent<SellableItem>().Sellable);

			Host.Click(first);
			World.Run(0.1f);
			Assert.Null(Board());
			Transform info = PoolManager.Pools["Texts"].group.Find("InfoTextSmall(Clone)");
			Assert.Equal("You can't sell this!", info.GetComponentInChildren<SpriteText>().Text);
			// A second press leaves selling and edit mode with no money change.
			Press(Managers.Gui.sellButton);
			Assert.False(Managers.Objects.SellingManager.Selling);
			Assert.False(Managers.Objects.EditManager.InEditMode);
			Assert.Equal(money + 30, Managers.Player.Money);
			// After 2 s the info text is back in its pool, and its text material is checked to be
			// black.
			World.Run(2f);
			Assert.False(PoolManager.Pools["Texts"].IsSpawned(info));
			Assert.Equal(Color.black, info.GetComponentsInChildren<SpriteText>(true)[0].renderer.material.color);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void InSellingModeASellableItemShowsTheSellCursorAndLeavingItTheDefaultCursor()
		{
			NewGame();
			GameObject chest = Managers.Objects.ChestManager.GetAllCaveChests()[0];
			Assert.Equal("DefaultCursor(Clone)", Cursor());
			// Outside selling mode, hovering a sellable item keeps the default cursor.
			Host.MouseEnter(chest);
			World.Run(0.02f);
			Assert.Equal("DefaultCursor(Clone)", Cursor());

			Press(Managers.Gui.sellButton);
			Host.MouseEnter(chest);
			World.Run(0.02f);
			Assert.Equal("SellCursor(Clone)", Cursor());
			// Exactly one child shows that the cursor is replaced, not stacked.
			Assert.Equal(1, CursorManager.Instance.cursorHandler.transform.childCount);
			Host.MouseExit(chest);
			World.Run(0.02f);
			Assert.Equal("DefaultCursor(Clone)", Cursor());
			Assert.Equal(1, CursorManager.Instance.cursorHandler.transform.childCount);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void GemsSellOneOrAllOfATypeFromTheChestsAtTheirLabelsOrSlotsPrice()
		{
			JeweleryGemScript slot = null;
			JeweleryTests.NewGame(1, delegate(Cave cave, ProductHandler handler)
			{
				slot = Cave.Child(GameObject.Find("@JeweleryGems").transform, "Slot").AddComponent<JeweleryGemScript>();
				slot.gameObject.AddComponent<OnHoverTrigger>();
				slot.gemType = GEM_TYPE.GEM_2A;
				slot.price = 9;
				Cave.Child(Cave.Child(slot.transform, "@priceLabel").transform, "@price").AddComponent<SpriteText>();
				Cave.Child(slot.transform, "@count").AddComponent<SpriteText>();
				JeweleryTests.SellGem(slot, SellGemScript.SELL_BUTTON_TYPE.ONE);
			});
			// Four GEM_3A and two GEM_2A gems go into the chests.
			Managers.Objects.ChestManager.AddGems(GEM_TYPE.GEM_3A, 4);
			Managers.Objects.ChestManager.AddGems(GEM_TYPE.GEM_2A, 2);
			Managers.Objects.CaveJewelerySwapManager.SwapToJewelery();
			World.Run(0.5f);
			JeweleryGemLabel label = Managers.Objects.JeweleryGemLabels.labels[2];
			int money = Managers.Player.Money;

			Press(label.sellButton.GetComponent<UIButton>());
			// Selling one GEM_3A adds 6, so each sells for 6.
			Assert.Equal(money + 6, Managers.Player.Money);
			Assert.Equal(3, Managers.Objects.ChestManager.GetNumberOfAllGemsOfType(GEM_TYPE.GEM_3A));
			Assert.True(Managers.Audio.Cash.isPlaying);
			Assert.Single(PoolManager.Pools["Particles"].group.GetComponentsInChildren<Transform>(), t => t.name.StartsWith("gemSellParticleMissile"));

			Press(label.sellButtonAll.GetComponent<UIButton>());
			// Selling all three remaining GEM_3A adds 18, for a total of 6 + 18 = 24.
			Assert.Equal(money + 24, Managers.Player.Money);
			Assert.False(Managers.Objects.ChestManager.ExistsGem(GEM_TYPE.GEM_3A));
			Assert.Equal(2, Managers.Objects.ChestManager.GetNumberOfAllGemsOfType(GEM_TYPE.GEM_2A));
			Assert.False(label.sellButton.GetComponent<UIButton>().controlIsEnabled);
			World.Run(4f);
			Assert.Equal("0", label.numberLabel.GetComponent<SpriteText>().Text);

			// With none left, calling OnClick directly pays nothing.
			label.sellButtonAll.OnClick();
			label.sellButton.OnClick();
			Assert.Equal(money + 24, Managers.Player.Money);
			Assert.Equal("9", slot.transform.Find("@priceLabel/@price").GetComponent<SpriteText>().Text);
			// The slot sells one GEM_2A for its price of 9: 24 + 9 = 33, leaving one gem.
			Press(slot.GetComponentInChildren<UIButton>());
			Assert.Equal(money + 33, Managers.Player.Money);
			Assert.Equal(1, Managers.Objects.ChestManager.GetNumberOfAllGemsOfType(GEM_TYPE.GEM_2A));
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void CancelKeepsTheItemAndOfTwoRacksOrTreesOneSellsAndTheLastStays()
		{
			NewGame();
			GameObject rack = Bought(Managers.Prefabs.foodRackPrefab);
			GameObject tree = Bought(Managers.Prefabs.manaTreePrefab);
			int money = Managers.Player.Money;
			Press(Managers.Gui.sellButton);

			// Cancel closes the board with the rack still there and the money unchanged.
			Sell(rack, "@CancelButton");
			Assert.Null(Board());
			Assert.True(rack != null);
			Assert.Equal(money, Managers.Player.Money);
			Assert.Equal(2, Managers.Food.GetAllFoodRacks().Count);

			Sell(rack);
			Sell(tree);
			// The rack and tree bring 12 + 7; each line is left with one unsellable item.
			Assert.Equal(money + 19, Managers.Player.Money);
			Assert.False(Assert.Single(Managers.Food.GetAllFoodRacks()).GetComponent<SellableItem>().Sellable);
			Assert.False(Assert.Single(Managers.Mana.GetAllManaTrees()).GetComponent<SellableItem>().Sellable);
			Assert.True(rack == null && tree == null);
			Assert.Empty(Host.Errors);
		}
	}
}
