/*
 * xUnit facts that build a cave through NewGame or Heroes.Day, place or buy creatures with the
 * Creatures helpers, and advance simulated time with World.Run or Heroes.Until before checking the
 * managers' state. Setup handed to NewGame runs inside Cave.NewGame's callback, before the test
 * body, so objects made there come back through captured locals or arrays. Timings are pinned by
 * bracketing an event between a run just short of it and one just past it. Each test ends by
 * asserting Host.Errors is empty, so any error logged during the run fails it.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;

namespace Game.Tests
{
	/// <summary>Creatures in their nests: trolls, gnomes, gremlins, frogs and whisps at
	/// work by day and asleep by night.</summary>
	public class CreatureTests
	{
		/// <summary>
		/// Every cave gets the same money and rubble times before the test's own setup runs, so the
		/// 990 after a purchase and the 4 s then 6 s removal times asserted below follow from these
		/// values.
		/// </summary>
		private static Cave NewGame(Action<Cave> more)
		{
			return Cave.NewGame(delegate(Cave c)
			{
				c.ManagersObject.GetComponent<PlayerManager>().Money = 1000;
				GameObject.Find("DebrisManager").GetComponent<DebrisManager>().debrisTimes = new float[] { 4, 6 };
				more(c);
			});
		}

		/// <summary>The size of the pile's box (tiny while it takes no click).</summary>
		private static Vector3 Box(Debris pile)
		{
			// Pile sets this box to Small, so any larger size read here means the scene has
			// enlarged it and the pile now takes clicks.
			return pile.transform.Find("view/model").GetComponent<BoxCollider>().size;
		}

		[Fact]
		public void NestsBoughtFillTheCaveButTheFirstGnomeIsFreeAndRubbleCallsAFreeGnome()
		{
			// The setup callback writes the piles into this array so the test body can reach them
			// after NewGame returns.
			Debris[] piles = new Debris[2];
			Cave c = NewGame(delegate(Cave cave)
			{
				GUIManager gui = cave.ManagersObject.GetComponent<GUIManager>();
				// Each tab sells its nest at 10, then 20, then 30: after one gnome the money is
				// 1000 - 10 = 990 and the tab shows 20.
				Creatures.Shop<BuyGnomeButton>(gui.buyGnomeButton, Creatures.Nest(Creatures.Gnome()), 10, 20, 30);
				Creatures.Shop<BuyTrollButton>(gui.buyTrollButton, Creatures.Nest(Creatures.Troll()), 10, 20, 30);
				Creatures.Shop<BuyWhispButton>(gui.buyWhispButton, Creatures.WhispNest(), 10, 20, 30);
				piles[0] = Creatures.Pile(new Vector3(-3, 0, 2));
				piles[1] = Creatures.Pile(new Vector3(3, 0, 2));
			});
			// The population already counts 1 before anything is bought, and rubble starts
			// unclickable.
			Assert.Equal(1, Managers.Player.CavePopulation);
			Assert.Equal(Creatures.Small, Box(piles[0]));

			// Buying the gnome leaves the population at 1 but enlarges the pile boxes to 2.3 x 2.2
			// x 3.5, making rubble clickable once a gnome exists; the troll then brings the
			// population to 2 and the whisp to 3, which maxes it.
			GnomeCoordinator gnome = Creatures.Buy(Managers.Gui.buyGnomeButton).Creature.GetComponent<GnomeCoordinator>();
			Assert.Same(gnome, Assert.Single(Managers.Objects.CreatureManager.Imps));
			Assert.Equal(1, Managers.Player.CavePopulation);
			Assert.Equal(20, Managers.Gui.buyGnomeButton.Price);
			Assert.Equal(990, Managers.Player.Money);
			Assert.Equal(new Vector3(2.3f, 2.2f, 3.5f), Box(piles[0]));
			TrollCoordinator troll = Creatures.Buy(Managers.Gui.buyTrollButton).Creature.GetComponent<TrollCoordinator>();
			Assert.Equal(1, Managers.Objects.CreatureManager.NumberOfTrolls());
			Assert.Equal(2, Managers.Player.CavePopulation);
			Assert.Equal(20, Managers.Gui.buyTrollButton.Price);
			Creatures.Buy(Managers.Gui.buyWhispButton);
			WhispNest whisps = (WhispNest)Object.FindObjectOfType(typeof(WhispNest));
			Assert.Equal(1, Managers.Objects.CreatureManager.NumberOfWhisps());
			Assert.Equal(3, Managers.Player.CavePopulation);
			Assert.True(Managers.Player.CavePopulationMaxed);

			// The only gnome takes the first pile, so no gnome is free: the second pile's box
			// shrinks back to Small and clicking it starts no removal.
			c.StartDay();
			World.Run(1f);
			Creatures.Click(piles[0]);
			Assert.True(gnome.Engaged);
			Assert.True(piles[0].BeingRemoved);
			Assert.Null(Managers.Objects.CreatureManager.GetNonEngagedGnome());
			Assert.Equal(Creatures.Small, Box(piles[1]));
			Creatures.Click(piles[1]);
			Assert.False(piles[1].BeingRemoved);

			// Three seconds of night put gnome and troll to sleep, the gnome exactly on its nest
			// point, and the whisp nest's FSM last hears NIGHT_STARTED; 0.1 s of day then wakes
			// both and removes the troll's Zzz icon.
			c.Game.StartNight();
			World.Run(3f);
			Assert.True(gnome.Sleeping);
			Assert.True(troll.Sleeping);
			Assert.Equal(gnome.Nest.NestPoint.position, gnome.transform.position);
			Assert.NotNull(troll.transform.Find("view/BubblePoint/ZzzIcon(Clone)"));
			Assert.Equal("NIGHT_STARTED", whisps.fsm.Fsm.EventsSent[whisps.fsm.Fsm.EventsSent.Count - 1]);
			c.Game.StartDay();
			World.Run(0.1f);
			Assert.False(gnome.Sleeping);
			Assert.False(troll.Sleeping);
			Assert.Null(troll.transform.Find("view/BubblePoint/ZzzIcon(Clone)"));
			Assert.Equal("DAY_STARTED", whisps.fsm.Fsm.EventsSent[whisps.fsm.Fsm.EventsSent.Count - 1]);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void ATrollHuntsTheNearestHeroKillsItAndPicksUpItsDrops()
		{
			Heroes h = Heroes.Day();
			TrollCoordinator troll = Creatures.Place(Creatures.Troll(), new Vector3(4, 0, 0));
			ThiefCoordinator first = Heroes.Spawn(h.Thief);
			World.Run(1f);
			ThiefCoordinator second = Heroes.Spawn(h.Thief);
			int money = Managers.Player.Money;
			// The first thief, spawned a second earlier, is hunted within 3.1 s while the second
			// is not; the second is only marked hunted after the first dies.
			Heroes.Until(delegate { return first.TrollHunted; }, 3.1f);
			Assert.False(second.TrollHunted);
			Animation model = troll.GetComponent<DoubleModelController>().leftModel.animation;
			Assert.True(model.IsPlaying("walk"));
			Heroes.Until(delegate { return model.IsPlaying("attack"); });
			// The troll switches from walk to attack only within 3 units of its target.
			Assert.True(Vector3.Distance(troll.transform.position, first.transform.position) <= 3f);
			Assert.False(first.IsHeroDead());
			// The kill puts the hero on its run, counts one troll kill and raises the money
			// through the drops the troll picks up.
			Heroes.Until(delegate { return first.IsHeroDead(); }, 1.1f);
			Assert.True(first.IsOnRun);
			Assert.Equal(1, Managers.Objects.Achievements.TrollKills);
			Assert.True(Managers.Player.Money > money);
			Assert.True(second.TrollHunted);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void AGnomeClearsARubblePileThatRaisesThePopulationCapAndTheNextPileTakesLonger()
		{
			Debris[] piles = new Debris[2];
			GnomeCoordinator gnome = null;
			Cave c = NewGame(delegate(Cave cave)
			{
				piles[0] = Creatures.Pile(new Vector3(-3, 0, 2));
				piles[1] = Creatures.Pile(new Vector3(3, 0, 2));
			});
			gnome = Creatures.Place(Creatures.Gnome(), new Vector3(0, 0, -2));
			c.StartDay();
			Creatures.Click(piles[0]);
			// The gnome works standing 1 unit in front of the pile on the z axis.
			Heroes.Until(delegate { return gnome.GetComponent<DoubleModelController>().leftModel.animation.IsPlaying("work"); });
			Assert.Equal(piles[0].transform.position + new Vector3(0, 0, -1), gnome.transform.position);
			Assert.Equal(4f, piles[0].TimeToRemove);
			World.Run(2f);
			// Two of the four seconds give a bar of 0.5, checked to one decimal; the cap only
			// rises from 3 to 4 once the pile is gone, shown as a "+1" text.
			Assert.Equal(0.5f, piles[0].GetComponentInChildren<UIProgressBar>().Value, 1);
			Assert.Equal(3, Managers.Player.CavePopulationCap);
			World.Run(2.1f);
			Assert.False(piles[0].gameObject.active);
			Assert.True(piles[0].alreadyRemoved);
			Assert.Equal(4, Managers.Player.CavePopulationCap);
			Assert.Equal("+1", PoolManager.Pools["Misc"].GetComponentInChildren<GraphicalInfoText>().text.Text);
			Assert.False(gnome.Engaged);

			Creatures.Click(piles[1]);
			Heroes.Until(delegate { return piles[1].GetComponentInChildren<UIProgressBar>() != null; });
			// With the first pile cleared, the next one takes the second debris time, 6 s.
			Assert.Equal(6f, piles[1].TimeToRemove);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void TheWorkingIconCallsTheGnomeOffTillItGoesBackByItselfAndTheWorkGoesOnWhereItStopped()
		{
			Debris pile = null;
			Cave c = NewGame(delegate { pile = Creatures.Pile(new Vector3(-3, 0, 2)); });
			GnomeCoordinator gnome = Creatures.Place(Creatures.Gnome(), new Vector3(0, 0, -2));
			c.StartDay();
			Creatures.Click(pile);
			Heroes.Until(delegate { return pile.GetComponentInChildren<UIProgressBar>() != null; });
			World.Run(1f);
			// Clicking the working icon after 1 s of work recalls the gnome at once and removes
			// the icon.
			Host.Click(pile.GetComponentInChildren<ModelObjectClickedScript>().gameObject);
			World.Run(0.1f);
			Assert.False(gnome.Engaged);
			Assert.False(pile.BeingRemoved);
			Assert.Null(pile.GetComponentInChildren<ModelObjectClickedScript>());
			// The gnome stays away until between 9.8 s and 10 s after the recall, then returns by
			// itself.
			World.Run(9.8f);
			Assert.False(gnome.Engaged);
			World.Run(0.2f);
			Assert.True(gnome.Engaged);
			Heroes.Until(delegate { return gnome.GetComponent<DoubleModelController>().leftModel.animation.IsPlaying("work"); });
			// Removal resumes where it stopped: 4 s total minus the 1 s already done leaves 3 s,
			// so the pile is still there at 2.9 s and gone by 3.1 s.
			World.Run(2.9f);
			Assert.True(pile.gameObject.active);
			World.Run(0.2f);
			Assert.False(pile.gameObject.active);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void AGremlinCarriesTheClosestFloorGemToAChest()
		{
			Cave c = NewGame(delegate { });
			c.StartDay();
			GremlinCoordinator gremlin = Creatures.Place(Creatures.Gremlin(), new Vector3(0, 0, -2));
			// From (0,0,-2) the near gem is about 3.2 away and the far one 6, so the gremlin takes
			// the near gem and leaves the far one on the floor.
			GemScript far = Creatures.FloorGem(new Vector3(-6, 0, -2));
			GemScript near = Creatures.FloorGem(new Vector3(3, 0, -3));
			Chest chest = Managers.Objects.ChestManager.GetAllCaveChests()[0].GetComponent<Chest>();
			Heroes.Until(delegate { return near.transform.parent == gremlin.transform; }, 6f);
			// It picks the gem up from 0.5 behind it on z, and drops it standing 0.9 left of the
			// chest, checked to three decimals; the gem then leaves the pool.
			Assert.Equal(near.transform.position + new Vector3(0, 0, 0.5f), gremlin.transform.position);
			Assert.Equal(Managers.Objects.SweepingFloor.transform, far.transform.parent);
			Heroes.Until(delegate { return chest.GetNumberOfGemsInChest() == 1; });
			Assert.Equal(chest.transform.position.x - 0.9f, gremlin.transform.position.x, 3);
			Assert.False(PoolManager.Pools["Gems"].IsSpawned(near.transform));
			Assert.Equal(1, Managers.Objects.Achievements.GemsCollected);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void WithEveryChestFullAGremlinLeavesTheGemAndAtNightfallTheGemItCarriesIsGone()
		{
			Cave c = NewGame(delegate { });
			c.StartDay();
			// Forty gems fill the chests, so the gremlin shows "The chests are full!", idles, and
			// leaves the gem on the floor.
			Managers.Objects.ChestManager.AddGems(GEM_TYPE.GEM_1A, 40);
			GremlinCoordinator gremlin = Creatures.Place(Creatures.Gremlin(), new Vector3(0, 0, -2));
			GemScript gem = Creatures.FloorGem(new Vector3(2, 0, -2));
			Heroes.Until(delegate { return PoolManager.Pools["Texts"].GetComponentInChildren<SpriteText>() != null; }, 6f);
			Assert.Equal("The chests are full!", PoolManager.Pools["Texts"].GetComponentInChildren<SpriteText>().Text);
			Assert.Equal(Managers.Objects.SweepingFloor.transform, gem.transform.parent);
			Assert.True(gremlin.GetComponent<DoubleModelController>().leftModel.animation.IsPlaying("idle"));

			// Emptying the chests lets the gremlin pick the gem up; 0.1 s of night then despawns
			// the carried gem without putting it in a chest.
			Managers.Objects.ChestManager.RemoveGems(GEM_TYPE.GEM_1A, 40);
			Heroes.Until(delegate { return gem.transform.parent == gremlin.transform; }, 6f);
			c.Game.StartNight();
			World.Run(0.1f);
			Assert.False(PoolManager.Pools["Gems"].IsSpawned(gem.transform));
			Assert.Equal(0, Managers.Objects.ChestManager.GetNumberOfAllGems());
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void AFrogEatsGemsTillItIsFullThenDigestsThemIntoAManaBall()
		{
			Cave c = NewGame(delegate { });
			FrogCoordinator frog = Creatures.Place(Creatures.Frog(), new Vector3(0, 0, -2));
			// Distances from the frog are 4, 5 and 12: it eats the two nearest, landing 1 unit
			// short of each on its side, and the level 1 count of 2 makes it full, so the third
			// gem stays on the floor.
			GemScript[] gems = new GemScript[] { Creatures.FloorGem(new Vector3(4, 0, -2)), Creatures.FloorGem(new Vector3(-5, 0, -2)) };
			Creatures.FloorGem(new Vector3(-12, 0, -2));
			c.Game.StartDay();
			Heroes.Until(delegate { return frog.fsm.Fsm.EventsSent.Contains("HUNGRY"); });
			Assert.Equal(gems[0].transform.position - new Vector3(1, 0, 0), frog.transform.position);
			Heroes.Until(delegate { return frog.fsm.Fsm.ActiveStateName == "Digest"; });
			Assert.Equal(gems[1].transform.position + new Vector3(1, 0, 0), frog.transform.position);
			Assert.True(frog.DigestingFrogModel.active);
			// DigestTime is 1 s: at 0.8 s no mana ball exists yet, at 1.1 s one lies 1 unit in
			// front of the frog on z, the digesting model is hidden and RemainingGemsToEat is
			// refilled to 2.
			World.Run(0.8f);
			Assert.All(gems, delegate(GemScript g) { Assert.False(g.gameObject.active); });
			Assert.Single(Managers.Objects.SweepingFloor.GetComponentsInChildren<GemScript>());
			Assert.Null(GameObject.Find("manaBallCollectablePrefab(Clone)"));
			World.Run(0.3f);
			Transform mana = GameObject.Find("manaBallCollectablePrefab(Clone)").transform;
			Assert.Equal(frog.transform.position + new Vector3(0, 0, -1), mana.position);
			Assert.False(frog.DigestingFrogModel.active);
			Assert.Equal(2, frog.fsm.FsmVariables.GetFsmInt("RemainingGemsToEat").Value);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void AsTheDayEndsAWhispsMagicSweepsTheGemsAndDropsNearItAndGivesTimeBack()
		{
			// A single 20 s day lets the test wait for the whisp's magic near nightfall.
			Heroes h = Heroes.Day(delegate(Heroes hs) { hs.Cave.Clock.dayTimes = new float[] { 20f }; });
			Whisp whisp = Creatures.Place<Whisp>(Creatures.WhispNest(), new Vector3(9, 0, 0));
			GemScript near = Creatures.FloorGem(new Vector3(10, 0, 1));
			GemScript far = Creatures.FloorGem(new Vector3(3, 0, 0));
			ThiefCoordinator thief = Heroes.Spawn(h.Thief);
			World.Run(0.5f);
			Heroes.Kill(thief);
			// Killing the thief leaves three drops on the floor for the whisp to sweep.
			Assert.Equal(3, Managers.Objects.SweepingFloor.GetComponentsInChildren<HeroDropItemScript>().Length);
			int money = Managers.Player.Money;
			// The magic comes with under 0.5 s left: the gem about 1.4 from the whisp goes to a
			// chest, the one 6 away stays pickable, drops add 3 to 6 money, and the whisp's
			// collider is off.
			Heroes.Until(delegate { return whisp.fsm.Fsm.ActiveStateName == "Magic"; }, 20f);
			Assert.True(h.Cave.Clock.RemainingTimeToNight() < 0.5f);
			Assert.Equal(1, Managers.Objects.ChestManager.GetNumberOfAllGems());
			Assert.False(near.GetComponent<GemPickUp>().enabled);
			Assert.True(far.GetComponent<GemPickUp>().enabled);
			Assert.InRange(Managers.Player.Money - money, 3, 6);
			Assert.False(whisp.GetComponent<SphereCollider>().enabled);
			World.Run(0.2f);
			// 0.2 s later the clock shows about 10 s left to night, rounded to whole seconds, so
			// the day goes on.
			Assert.Equal(10f, h.Cave.Clock.RemainingTimeToNight(), 0);
			World.Run(2f);
			Assert.True(h.Cave.Game.IsDay);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void NightmareSlowsRubbleAndTrollsAndTurningCasualRescalesTheWorkUnderWay()
		{
			Debris pile = null;
			Cave c = NewGame(delegate(Cave cave)
			{
				cave.SaveData.nightmare = true;
				pile = Creatures.Pile(new Vector3(-3, 0, 2));
			});
			Creatures.Place(Creatures.Gnome(), new Vector3(0, 0, -2));
			CreatureWalkingScript troll = Creatures.Place(Creatures.Troll(), new Vector3(2, 0, -2)).GetComponent<CreatureWalkingScript>();
			c.StartDay();
			// In nightmare the troll walks at 0.48, 0.8 of the casual 0.6, and rubble takes 6 s
			// instead of 4.
			Assert.Equal(0.48f, troll.WalkSpeed, 3);
			Creatures.Click(pile);
			Heroes.Until(delegate { return pile.GetComponentInChildren<UIProgressBar>() != null; });
			Assert.Equal(6f, pile.TimeToRemove);
			World.Run(3f);
			// Turning casual halfway through (3 s of 6) rescales the pile to 4 s with the bar kept
			// at 0.5, leaving 2 s: the pile is still there after 0.02 + 1.9 s and gone 0.2 s
			// later.
			c.SaveData.nightmare = false;
			World.Run(0.02f);
			Assert.Equal(4f, pile.TimeToRemove);
			Assert.Equal(0.6f, troll.WalkSpeed, 3);
			Assert.Equal(0.5f, pile.GetComponentInChildren<UIProgressBar>().Value, 1);
			World.Run(1.9f);
			Assert.True(pile.gameObject.active);
			World.Run(0.2f);
			Assert.False(pile.gameObject.active);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void UpgradesRaiseTheLevelOfEveryCreatureOfTheirKind()
		{
			NewGame(delegate { });
			TrollCoordinator troll = Creatures.Place(Creatures.Troll(), Vector3.zero);
			GnomeCoordinator gnome = Creatures.Place(Creatures.Gnome(), Vector3.zero);
			GremlinCoordinator gremlin = Creatures.Place(Creatures.Gremlin(), Vector3.zero);
			FrogCoordinator frog = Creatures.Place(Creatures.Frog(), Vector3.zero);
			Whisp whisp = Creatures.Place<Whisp>(Creatures.WhispNest(), Vector3.zero);
			// Each upgrade flag takes effect on creatures already placed with no time run in
			// between; the frog's GemsToEat rises to 6 while its current RemainingGemsToEat stays
			// 2.
			Managers.Player.Troll2Upgrade = true;
			Assert.Equal(3f, troll.DropGatherRadius);
			Assert.Equal(0.8f, troll.GetComponent<CreatureWalkingScript>().WalkSpeed);
			Managers.Player.Gnome3Upgrade = true;
			Assert.Equal(2f, gnome.GetComponent<GnomeWorkingScript>().WorkingStrength);
			Assert.Equal(1.7f, gnome.GetComponent<CreatureWalkingScript>().RunSpeed);
			Managers.Player.Gremlin2Upgrade = true;
			Assert.Equal(1.5f, gremlin.GetComponent<CreatureWalkingScript>().RunSpeed);
			Managers.Player.Frog2Upgrade = true;
			Assert.Equal(6, frog.fsm.FsmVariables.GetFsmInt("GemsToEat").Value);
			Assert.Equal(2, frog.fsm.FsmVariables.GetFsmInt("RemainingGemsToEat").Value);
			Assert.Same(frog.GetComponent<FrogLevelScript>().digestingModelLvl2, frog.DigestingFrogModel);
			Managers.Player.Whisp3Upgrade = true;
			Assert.Equal(5f, whisp.GemGatheringRadius);
			Assert.Equal(15f, whisp.MagicTimeBack);
			Assert.Empty(Host.Errors);
		}
	}
}
