/*
 * Tests the upgrade shop. The shop button slides the shop from (0, 30, 0) to the origin over 0.5
 * s, and its OK button slides it back. Buy buttons spend essences, set an upgrade flag and swap in
 * the next tier, or refuse when essences are short, the GUI is frozen or a line is locked. NewGame
 * sets up the transition, button wiring and three offers through Offer before the game starts. Buy
 * clicks an offer's button and runs 0.1 s.
 */
using System;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The upgrade shop (ShopButton, Shop, ShopBuyButton).</summary>
	public class ShopTests
	{
		/// <summary>A new game (tutorial skipped) with that many essences whose shop button opens the shop (its OK button
		/// closes it), which slides in from above; the chest line sells tier 2 for 40 and tier 3 for 80, the troll line
		/// tier 2 for 30.</summary>
		private static Shop NewGame(int essences, Action<Shop> more = null)
		{
			Shop shop = null;
			Cave.NewGame(delegate(Cave cave)
			{
				cave.InitialTutorial.transform.parent.GetComponent<TutorialManager>().Skipped = true;
				cave.SaveData.essences = essences;
				GUIManager gui = cave.ManagersObject.GetComponent<GUIManager>();
				gui.schoolInsteadOfShop = false;
				shop = gui.shop;
				TransitionScript transition = shop.GetComponent<TransitionScript>();
				transition.showAtStart = false;
				// The start of showing and the end of hiding share (0, 30, 0), so the tests expect
				// that position after closing and the origin after opening.
				transition.startPositionShow = transition.endPositionHide = new Vector3(0, 30, 0);
				transition.timeShow = transition.timeHide = 0.5f;
				ShopButton button = gui.shopButton.AddComponent<ShopButton>();
				button.shop = shop;
				// The OK button calls Hide on the same ShopButton that opens the shop.
				shop.OKButton.scriptWithMethodToInvoke = button;
				shop.OKButton.methodToInvoke = "Hide";
				Offer(shop.chest2, 40).chest2 = true;
				Offer(shop.chest3, 80).chest3 = true;
				Offer(shop.troll2, 30).troll2 = true;
				if (more != null)
				{
					more(shop);
				}
			});
			return shop;
		}

		/// <summary>The offer's buy button, two levels under the offer (its board): the UIButton calls OnClick.</summary>
		private static ShopBuyButton Offer(GameObject offer, int price)
		{
			// The button sits under Board/Buy; Buy and the FSM asserts reach it through that path.
			GameObject go = Cave.Child(Cave.Child(offer.transform, "Board").transform, "Buy");
			UIButton button = go.AddComponent<UIButton>();
			ShopBuyButton buy = go.AddComponent<ShopBuyButton>();
			button.scriptWithMethodToInvoke = buy;
			button.methodToInvoke = "OnClick";
			buy.price = price;
			buy.buyFsm = go.AddComponent<PlayMakerFSM>();
			buy.priceText = go.AddComponent<SpriteText>();
			return buy;
		}

		private static void Buy(GameObject offer)
		{
			EZHost.Click(offer.GetComponentInChildren<UIButton>());
			World.Run(0.1f);
		}

		[Fact]
		public void TheShopOpensAndAChestUpgradeBoughtWithEssencesSetsItsFlagAndOffersTheNextTier()
		{
			Shop shop = NewGame(100);
			bool shown = false;
			// The event passes the shop's shown state, so shown tracks opening and closing.
			shop.ShopStatusEvent += delegate(bool s) { shown = s; };
			Assert.Equal("100", shop.essenceLabel.Text);
			Assert.True(shop.chest2.active);
			Assert.False(shop.chest3.active);
			Assert.Equal("40", shop.chest2.GetComponentInChildren<SpriteText>().Text);

			EZHost.Click(Managers.Gui.shopButton.GetComponent<UIButton>());
			// 0.6 s is longer than the 0.5 s slide, so the shop is in place.
			World.Run(0.6f);
			Assert.True(shown);
			Assert.True(shop.GetComponent<TransitionScript>().IsShown);
			Assert.Equal(Vector3.zero, shop.transform.localPosition);

			Buy(shop.chest2);
			Assert.True(Managers.Player.Chest2Upgrade);
			Assert.Equal(60, Managers.Player.Essences);
			Assert.Equal("60", shop.essenceLabel.Text);
			Assert.False(shop.chest2.active);
			Assert.True(shop.chest3.active);
			Assert.Equal(new[] { "BUY" }, shop.chest2.transform.Find("Board/Buy").GetComponent<PlayMakerFSM>().Fsm.EventsSent);
			// After the tier 2 chest upgrade, the first cave chest holds 50.
			Assert.Equal(50, Managers.Objects.ChestManager.GetAllCaveChests()[0].GetComponent<Chest>().Capacity);

			EZHost.Click(shop.OKButton);
			World.Run(0.6f);
			Assert.False(shown);
			Assert.Equal(new Vector3(0, 30, 0), shop.transform.localPosition);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void AnUpgradeIsRefusedWithoutTheEssencesOrWhileTheGuiIsFrozenAndALockedLineOffersNothing()
		{
			Shop shop = NewGame(60, s => s.lockTroll = true);
			Assert.True(shop.trollLock.active);
			Assert.False(shop.troll2.active);
			Assert.False(shop.troll3.active);
			shop.chest3.transform.position = new Vector3(20, 0, 0);

			// While the night GUI is disabled the buy is refused; once it is enabled the same buy
			// goes through, 60 - 40 leaving 20.
			Managers.Gui.DisableNightGUI();
			Buy(shop.chest2);
			Assert.False(Managers.Player.Chest2Upgrade);
			Managers.Gui.EnableNightGUI();
			Buy(shop.chest2);
			Assert.True(Managers.Player.Chest2Upgrade);
			Assert.Equal(20, Managers.Player.Essences);

			// With 20 essences short of 80, the buy is refused with the deny sound, no FSM event
			// and a GUIMarker spawned at the position checked next.
			Buy(shop.chest3);
			Assert.False(Managers.Player.Chest3Upgrade);
			Assert.Equal(20, Managers.Player.Essences);
			Assert.True(Managers.Audio.Deny.isPlaying);
			Assert.Empty(shop.chest3.transform.Find("Board/Buy").GetComponent<PlayMakerFSM>().Fsm.EventsSent);
			Assert.Equal(new Vector3(8, 4.4f, -2), PoolManager.Pools["Particles"].group.Find("GUIMarker(Clone)").position);

			// With 80 essences tier 3 is bought, and no chest offer stays active.
			Managers.Player.Essences = 80;
			Buy(shop.chest3);
			Assert.True(Managers.Player.Chest3Upgrade);
			Assert.False(shop.chest2.active);
			Assert.False(shop.chest3.active);
			Assert.Empty(Host.Errors);
		}
	}
}
