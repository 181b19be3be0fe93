using System;
using System.Linq;
using HutongGames.PlayMaker;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The spells (SpellButton, Wizard, the frozen time, the party time with its cannons, the
	/// mama cursor with its actions and mover). Each spell's FSM is the graph the scene gave it, calling the spell's
	/// methods.</summary>
	public class SpellTests
	{
		private static Wizard Wizard
		{
			get { return GameObject.Find("Wizard").GetComponent<Wizard>(); }
		}

		private static Fsm Graph(AbstractSpell spell)
		{
			return spell.GetComponent<PlayMakerFSM>().Fsm;
		}

		/// <summary>Frozen time: on CAST_SPELL read the level's time and freeze the clock, wait it, unfreeze.</summary>
		private static void FrozenTime(Cave c)
		{
			Fsm fsm = Graph(Wizard.frozenTimeSpell);
			fsm.AddState("Idle").AddTransition("CAST_SPELL", "Freeze");
			fsm.AddState("Freeze", new SendMessageAction("GetFreezeTime"), new SendMessageAction("FreezeClock")).AddTransition("FINISHED", "Frozen");
			fsm.AddState("Frozen", new WaitAction("freezeTime")).AddTransition("FINISHED", "Unfreeze");
			fsm.AddState("Unfreeze", new SendMessageAction("UnfreezeClock")).AddTransition("FINISHED", "Idle");
		}

		private static void Cast(SpellButton spell)
		{
			EZHost.Click(spell.button);
			World.Run(0.1f);
		}

		/// <summary>A spell cast from its button takes its price in mana and disables the button until it is recharged;
		/// frozen time stops the clock for its level's seconds. Short of mana the button says so and casts nothing; a
		/// locked spell does nothing at all.</summary>
		[Fact]
		public void CastingSpendsManaOrIsRefusedAndFrozenTimeStopsTheClockForItsLevelsSeconds()
		{
			Cave c = Cave.NewGame(delegate(Cave cave)
			{
				FrozenTime(cave);
				cave.ManagersObject.GetComponent<PlayerManager>().mana = 2;
				cave.ManagersObject.GetComponent<GUIManager>().spell3Button.spellPriceLvl1 = 3;
				cave.Init.partyTimeEnabled = false;
			});
			GUIManager gui = Managers.Gui;
			Managers.Player.FreezeTime2Upgrade = true;
			c.StartDay();
			float left = c.Clock.RemainingTimeToNight();

			Cast(gui.spell1Button);
			Assert.Equal(1, Managers.Player.Mana);
			Assert.Equal(1, Managers.Mana.GetAllManaTrees()[0].ManaCount);
			Assert.False(gui.spell1Button.button.controlIsEnabled);
			Assert.True(c.Clock.frozenFront.enabled);
			World.Run(19.8f);
			Assert.Equal(left, c.Clock.RemainingTimeToNight(), 1);
			World.Run(1f);
			Assert.True(c.Clock.RemainingTimeToNight() < left - 0.5f);
			Assert.True(gui.spell1Button.button.controlIsEnabled);
			Assert.False(c.Clock.frozenFront.enabled);

			Cast(gui.spell3Button);
			Cast(gui.spell2Button);
			Assert.Equal(1, Managers.Player.Mana);
			Assert.True(Managers.Audio.Deny.isPlaying);
			Transform text = PoolManager.Pools["Texts"].transform.GetChild(0);
			Assert.Equal("Not enough mana!", text.GetComponentInChildren<SpriteText>().Text);
			Assert.Equal(gui.spell3Button.transform.position + new Vector3(0f, -2f, -1f), text.position);
			Assert.Equal(1, PoolManager.Pools["Texts"].transform.childCount);
			Assert.Empty(Graph(Wizard.mamaCursorSpell).EventsSent);
			Assert.Empty(Graph(Wizard.partyTimeSpell).EventsSent);
			Assert.Empty(Host.Errors);
		}

		/// <summary>Party time: on CAST_SPELL scare the heroes, pause the clock, fire the cannons, puff the dancers, feed
		/// the dragons and start the music; after the party (10 s) unpause and stop the music. Two coin cannons fire a
		/// burst each, 3 s apart; the coins and the gem are pooled coins with a "view".</summary>
		private static PartyTimeSpell PartyTime(Cave c)
		{
			PartyTimeSpell party = (PartyTimeSpell)Wizard.partyTimeSpell;
			Fsm fsm = Graph(party);
			fsm.AddState("Idle").AddTransition("CAST_SPELL", "Party");
			fsm.AddState("Party", new SendMessageAction("ScareHeroes"), new SendMessageAction("PauseClock"), new SendMessageAction("FireCoins"),
				new SendMessageAction("CreateDancersPuffs"), new SendMessageAction("DeliverPartyFood"), new SendMessageAction("StartPartyMusic"))
				.AddTransition("FINISHED", "Dance");
			fsm.AddState("Dance", new WaitAction(10f)).AddTransition("FINISHED", "End");
			fsm.AddState("End", new SendMessageAction("UnpauseClock"), new SendMessageAction("StopPartyMusic")).AddTransition("FINISHED", "Idle");
			party.dancers = new[] { Cave.Child(party.transform, "Dancer").transform };
			party.coinCannonHandler.cannonsToShoot = 2;
			party.coinCannonHandler.delayBetweenCannons = 3f;
			party.coinCannonHandler.cannons = new CoinCannon[2];
			for (int i = 0; i < 2; i++)
			{
				CoinCannon cannon = party.coinCannonHandler.cannons[i] = Cave.Child(party.transform, "Cannon" + i).AddComponent<CoinCannon>();
				cannon.coinSpriteManager = party.coinSpriteManager;
				cannon.transform.position = new Vector3(i * 10f, 0f, 0f);
			}
			PrefabManager prefabs = c.ManagersObject.GetComponent<PrefabManager>();
			prefabs.silverCoin = Coin("SilverCoin");
			prefabs.goldCoin = Coin("GoldCoin");
			prefabs.partyGem = Coin("PartyGem");
			return party;
		}

		private static Transform Coin(string name)
		{
			GameObject prefab = Host.NewPrefab(name);
			prefab.AddComponent<IncomeCoin>().fsm = prefab.AddComponent<PlayMakerFSM>();
			prefab.AddComponent<Rigidbody>();
			Cave.Child(prefab.transform, "view");
			return prefab.transform;
		}

		private static IncomeCoin[] Coins(string name)
		{
			return PoolManager.Pools["Misc"].GetComponentsInChildren<IncomeCoin>().Where(coin => coin.name.StartsWith(name)).ToArray();
		}

		/// <summary>Party time scares the thief off, stops the clock and the heroes, fires a coin burst from each cannon
		/// (never the same twice running) and later the 200 gem, counts the money collected since the cast, drops a
		/// portion for each dragon and puffs the dancers; its music fades in as the cave's fades out, cheers, and at
		/// the end fades back and stops.</summary>
		[Fact]
		public void PartyTimeScaresTheHeroesFiresCoinsFeedsTheDragonsAndFadesTheMusic()
		{
			PartyTimeSpell party = null;
			Heroes h = Heroes.Day(delegate(Heroes heroes) { party = PartyTime(heroes.Cave); });
			Clock clock = h.Cave.Clock;
			Heroes.Hatch();
			ThiefCoordinator thief = Heroes.Spawn(h.Thief);
			Managers.Mana.AddMana();
			AudioManager audio = Managers.Audio;
			float volume = Settings.Instance.MusicVolume;
			audio.Music.volume = volume;
			audio.MusicParty.loop = true;
			Managers.Player.Money = 100;

			Cast(Managers.Gui.spell2Button);
			Assert.Equal(0, Managers.Player.Mana);
			Assert.True(thief.IsOnRun);
			Assert.False(Managers.Objects.HeroManager.enabled);
			float left = clock.RemainingTimeToNight();
			Assert.Single(PoolManager.Pools["Misc"].GetComponentsInChildren<Transform>(), t => t.name.StartsWith("smokePlumePrefab"));
			Assert.True(audio.MusicParty.isPlaying);
			World.Run(2f);
			Assert.Single(Managers.Objects.SweepingFloor.GetComponentsInChildren<FoodScript>(), food => food.name.StartsWith("PartyFood"));
			Assert.Equal(0f, audio.Music.volume, 2);
			Assert.Equal(volume, audio.MusicParty.volume, 2);
			IncomeCoin[] burst = Coins("SilverCoin").Concat(Coins("GoldCoin")).ToArray();
			Assert.InRange(burst.Length, 5, 10);
			Assert.Contains(Assert.Single(burst.Select(coin => coin.transform.position.x).Distinct()), new[] { 0f, 10f });
			burst[0].CollectMe();
			Assert.Equal("" + burst[0].Value, party.counterText.Text);
			World.Run(2f);
			Assert.True(audio.Wohooo.isPlaying);
			Assert.Equal(2, Coins("SilverCoin").Concat(Coins("GoldCoin")).Select(coin => coin.transform.position.x).Distinct().Count());
			World.Run(5.3f);
			IncomeCoin gem = Assert.Single(Coins("PartyGem"));
			Assert.Equal(200, gem.Value);
			Assert.Equal(15f, Mathf.Abs(gem.transform.position.x));
			Assert.Equal(left, clock.RemainingTimeToNight(), 1);

			World.Run(1.8f);
			Assert.True(clock.RemainingTimeToNight() < left);
			Assert.True(Managers.Objects.HeroManager.enabled);
			Assert.True(audio.Burp.isPlaying);
			Assert.True(audio.MusicParty.isPlaying);
			World.Run(1.5f);
			Assert.False(audio.MusicParty.isPlaying);
			Assert.Equal(volume, audio.Music.volume, 2);
			Assert.Empty(Host.Errors);
		}

		/// <summary>The mama cursor (one FSM for control and AI): on CAST_SPELL take the cursor, then decide, perform the
		/// chosen action and decide again; with nothing to do float a while; at night stop. Its actions, in the order
		/// given, are those of level 1 and (reversed) of level 2.</summary>
		private static MamaCursorSpell MamaCursor(params Type[] actions)
		{
			MamaCursorSpell mama = (MamaCursorSpell)Wizard.mamaCursorSpell;
			PlayMakerFSM fsm = mama.controlFSM = mama.aiFSM = mama.GetComponent<PlayMakerFSM>();
			GameObject cursor = Cave.Child(mama.transform, "MamaCursor");
			cursor.AddComponent<MamaCursorMover>().speed = 40f;
			fsm.FsmVariables.GetFsmGameObject("MamaCursor").Value = cursor;
			fsm.Fsm.AddState("Idle").AddTransition("CAST_SPELL", "Start");
			fsm.Fsm.AddState("Start", new SendMessageAction("ObtainData")).AddTransition("FINISHED", "Decide");
			fsm.Fsm.AddState("Decide", new SendMessageAction("DecideWhatNext")).AddTransition("ACTION_CHOSEN", "Perform").AddTransition("ACTION_NOT_CHOSEN", "Float");
			fsm.Fsm.AddState("Perform", new SendMessageAction("PerformNextAction")).AddTransition("ACTION_DONE", "Decide");
			fsm.Fsm.AddState("Float", new SendMessageAction("FloatIdly", cursor), new WaitAction(0.5f)).AddTransition("FINISHED", "Decide");
			fsm.Fsm.AddState("Stop", new SendMessageAction("StopCurrentAction")).AddTransition("FINISHED", "Idle");
			foreach (string state in new[] { "Decide", "Perform", "Float" })
			{
				fsm.Fsm.GetState(state).AddTransition("NIGHT_STARTED", "Stop");
			}
			mama.mamaDragonActionsLvl1 = actions.Select(type => (AbstractMamaCursorAction)mama.gameObject.AddComponent(type)).ToArray();
			mama.mamaDragonActionsLvl2 = mama.mamaDragonActionsLvl1.Reverse().ToArray();
			return mama;
		}

		/// <summary>Cast by day, the mama cursor flies to each thing to do in its order and does it: cracks the nest's
		/// egg, beats the thief to death, picks up its drops and its essence, feeds the hungry dragon; with nothing left
		/// it floats about, and at night it stops.</summary>
		[Fact]
		public void TheMamaCursorChoosesAndPerformsItsNextActionUntilNight()
		{
			MamaCursorSpell mama = null;
			Heroes h = Heroes.Day(delegate(Heroes heroes)
			{
				mama = MamaCursor(typeof(FeedDragonMamaCursorAction), typeof(CollectHeroDropMamaCursorAction), typeof(CollectEssenceMamaCursorAction),
					typeof(CrackEggMamaCursorAction), typeof(KillHeroMamaCursorAction));
				HungerScript hunger = heroes.Cave.DragonPrefab.GetComponent<HungerScript>();
				hunger.minHungerTime = hunger.maxHungerTime = 6;
				heroes.Cave.EggPrefab.GetComponent<EggScript>().emptyProbability = 0f;
			});
			NestScript nest = Managers.Objects.DragonManager.GetAllNests()[0];
			Transform cursor = mama.transform.Find("MamaCursor");
			Managers.Mana.AddMana();
			int fed = 0, killed = 0, money = Managers.Player.Money, essences = Managers.Player.Essences;
			Managers.Objects.DragonManager.DragonFed += delegate { fed++; };
			Managers.Objects.HeroManager.HeroKilledEvent += delegate { killed++; };

			Cast(Managers.Gui.spell3Button);
			Assert.Equal(0, Managers.Player.Mana);
			Heroes.Until(() => nest.Dragon != null, 5f);
			ThiefCoordinator thief = Heroes.Spawn(h.Thief);
			Heroes.Until(() => killed == 1, 10f);
			Heroes.Until(() => Managers.Player.Essences == essences + 1 && Managers.Objects.SweepingFloor.GetComponentsInChildren<HeroDropItemScript>().Length == 0, 10f);
			Assert.True(Managers.Player.Money > money);
			Assert.Equal(0, fed);
			Heroes.Until(() => fed == 1, 10f);
			Vector3 at = cursor.position;
			World.Run(1f);
			Assert.NotEqual(at, cursor.position);
			Assert.Contains("ACTION_NOT_CHOSEN", Graph(mama).EventsSent);

			EZHost.Click(h.Cave.StartNightButton.GetComponent<UIButton>());
			World.Run(0.1f);
			Assert.Equal("Idle", Graph(mama).ActiveStateName);
			Assert.Empty(Host.Errors);
		}

		/// <summary>At level 2 the mama cursor takes its second list (here: the chef, mana, gems). It uses the chef only
		/// once he is recharged with enough of the day left, collects a mana ball only while a tree has room and gathers
		/// a gem only while a chest has room; with both, mana comes first (the ball's FSM, which flies it to the tree, is
		/// left out: the ball is taken away).</summary>
		[Fact]
		public void AtLevelTwoTheMamaCursorUsesTheChefCollectsManaAndGathersGemsOnlyWhenThereIsRoom()
		{
			MamaCursorSpell mama = null;
			ChefScript chef = null;
			Cave c = Cave.NewGame(delegate(Cave cave)
			{
				cave.Clock.dayTimes = new float[] { 600f };
				mama = MamaCursor(typeof(GatherGemMamaCursorAction), typeof(CollectManaMamaCursorAction), typeof(UseChefMamaCursorAction));
				cave.ManagersObject.GetComponent<GUIManager>().spell3Button.spellPriceLvl1 = 0;
				chef = ((GameObject)UnityEngine.Object.Instantiate(cave.ManagersObject.GetComponent<PrefabManager>().chefPrefab)).GetComponent<ChefScript>();
				chef.transform.parent = GameObject.Find("Cave").transform;
				chef.rechardeTimeLvl1 = 3f;
			});
			c.StartDay();
			Transform floor = Managers.Objects.SweepingFloor.transform;
			Managers.Objects.ChestManager.AddGems(GEM_TYPE.GEM_1A, 40);
			Managers.Mana.GetAllManaTrees()[0].AddMana(5);
			Transform gem = Managers.Gems.CreateNewGem(GEM_TYPE.GEM_2A);
			gem.parent = floor;
			gem.position = new Vector3(5f, 0f, 2f);
			ManaBallCollectable ball = Cave.Child(floor, "ManaBall").AddComponent<ManaBallCollectable>();
			ball.fsm = ball.gameObject.AddComponent<PlayMakerFSM>();
			ball.transform.position = new Vector3(-5f, 0f, 2f);
			Managers.Player.MamaCursor2Upgrade = true;

			Cast(Managers.Gui.spell3Button);
			World.Run(1f);
			Assert.Contains("ACTION_NOT_CHOSEN", Graph(mama).EventsSent);
			Assert.Equal(floor, gem.parent);
			Assert.Empty(ball.fsm.Fsm.EventsSent);
			Heroes.Until(() => floor.GetComponentsInChildren<FoodScript>().Length > 0, 5f);
			Assert.False(chef.recharged);

			mama.GetComponent<UseChefMamaCursorAction>().leaveChefBeforeNightTime = 1000f;
			Managers.Objects.ChestManager.RemoveGems(GEM_TYPE.GEM_1A, 1);
			Managers.Mana.RemoveMana();
			Heroes.Until(() => ball.fsm.Fsm.EventsSent.Contains("MOUSE UP"), 5f);
			Assert.Equal(floor, gem.parent);
			UnityEngine.Object.Destroy(ball.gameObject);
			Heroes.Until(() => gem.parent != floor, 5f);
			Assert.Equal(1, Managers.Objects.ChestManager.GetNumberOfAllGemsOfType(GEM_TYPE.GEM_2A));
			Heroes.Until(() => chef.recharged, 5f);
			World.Run(1f);
			Assert.True(chef.recharged);
			Assert.Empty(Host.Errors);
		}

		/// <summary>Frozen time lasts its level's seconds, the highest upgrade winning; party time's price, shown on its
		/// button, follows its upgrades.</summary>
		[Fact]
		public void FrozenTimeAndThePartyPriceFollowTheirUpgrades()
		{
			Cave c = Cave.NewGame(delegate(Cave cave)
			{
				FrozenTime(cave);
				SpellButton party = cave.ManagersObject.GetComponent<GUIManager>().spell2Button;
				party.spellPriceLvl1 = 2;
				party.spellPriceLvl2 = 4;
				party.spellPriceLvl3 = 6;
				cave.ManagersObject.GetComponent<PlayerManager>().mana = 2;
			});
			FsmFloat time = Wizard.frozenTimeSpell.GetComponent<PlayMakerFSM>().FsmVariables.GetFsmFloat("freezeTime");
			SpellButton button = Managers.Gui.spell2Button;
			Assert.Equal("2", button.priceText.Text);
			Managers.Player.PartyTime2Upgrade = true;
			Assert.Equal("4", button.priceText.Text);
			Managers.Player.PartyTime3Upgrade = true;
			Assert.Equal("6", button.priceText.Text);

			c.StartDay();
			Cast(Managers.Gui.spell1Button);
			Assert.Equal(15f, time.Value);
			World.Run(15f);
			Managers.Player.FreezeTime3Upgrade = Managers.Player.FreezeTime2Upgrade = true;
			Cast(Managers.Gui.spell1Button);
			Assert.Equal(25f, time.Value);
			Assert.Empty(Host.Errors);
		}
	}
}
