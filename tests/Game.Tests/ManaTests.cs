/*
 * Tests cover collecting mana balls, filling the mana trees and putting the trees back in place.
 * NewGame builds a cave whose prefabs and hand-built ball FSM stand in for what a scene would
 * give. Each test spawns a ball with Ball and fires its FSM with Click. It then runs the world in
 * time slices and checks the pools, tree counts, player mana and the label. Mana is tallied both
 * on the trees and in Managers.Player, and the tests check that the two agree.
 */
using System;
using System.Linq;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>Mana balls collected into the mana trees, spread over them on load, trees put back.</summary>
	public class ManaTests
	{
		/// <summary>A new game with that mana, a mana label, the cast-spell reminder (its arrow), and the mana ball a
		/// frog makes, with the graph its scene gave it: a click checks the trees; with room the ball is collected (a
		/// missile flies to a tree, the ball is despawned), else it says so and waits; a sweep despawns it.</summary>
		private static Cave NewGame(int mana, Action<Cave> more = null)
		{
			return Cave.NewGame(delegate(Cave c)
			{
				// Mana is set before the game starts, so loading lays it on the trees: 7 over
				// three trees gives 5, 2, 0.
				c.ManagersObject.GetComponent<PlayerManager>().mana = mana;
				Cave.Child(c.Gui.transform, "ManaLabel").AddComponent<SpriteText>().gameObject.AddComponent<ManaLabelScript>();
				ReminderManager reminders = GameObject.Find("ReminderManager").GetComponent<ReminderManager>();
				reminders.castSpellReminder = Cave.Child(reminders.transform, "CastSpellReminder").AddComponent<CastSpellReminder>();
				// The arrow is what the full-trees test finds as "CastSpellArrow(Clone)".
				reminders.castSpellReminder.arrowPrefab = Host.NewPrefab("CastSpellArrow");

				GameObject missile = Host.NewPrefab("ManaMissile");
				missile.AddComponent<ManaBallMissile>().shadow = Cave.Child(missile.transform, "shadow");
				// The 0.4s and 0.6s checks in the collection test depend on this speed and the
				// flight distance together.
				missile.GetComponent<ManaBallMissile>().speed = 2f;
				Cave.Child(missile.transform, "sparks").AddComponent<ParticleEmitter>();
				GameObject prefab = Host.NewPrefab("ManaBall");
				ManaBallCollectable ball = prefab.AddComponent<ManaBallCollectable>();
				ball.fsm = prefab.AddComponent<PlayMakerFSM>();
				PoolSpawnObjectAction spawn = new PoolSpawnObjectAction();
				// Reset gives the PlayMaker action its defaults before the fields the test needs
				// are set.
				spawn.Reset();
				spawn.poolName = "Misc";
				spawn.prefab = missile.transform;
				Fsm fsm = ball.fsm.Fsm;
				fsm.AddState("Waiting").AddTransition("MOUSE UP", "Check").AddTransition("SWEEP", "Gone");
				// CheckForEmptyManaTrees runs before the test, so emptyManaSpotExists is filled in
				// before the bool is read.
				fsm.AddState("Check", new SendMessageAction("CheckForEmptyManaTrees"), new BoolTestAction("emptyManaSpotExists", "COLLECT", "FULL"))
					.AddTransition("COLLECT", "Collected").AddTransition("FULL", "Full");
				// FINISHED returns the ball to Waiting, so it can be clicked again or swept at
				// night.
				fsm.AddState("Full", new SendMessageAction("MakeInfoAllManaTreeFull")).AddTransition("FINISHED", "Waiting");
				// The missile is spawned before the ball is despawned, and the state has no way
				// out.
				fsm.AddState("Collected", new SendMessageAction("TriggerManaBallCollected"), spawn, Despawn());
				fsm.AddState("Gone", Despawn());
				c.ManagersObject.GetComponent<PrefabManager>().manaBallCollectablePrefab = prefab.transform;
				if (more != null)
				{
					more(c);
				}
			});
		}

		private static PoolDespawnObjectAction Despawn()
		{
			PoolDespawnObjectAction despawn = new PoolDespawnObjectAction();
			despawn.Reset();
			despawn.poolName = "Misc";
			despawn.reparent = true;
			return despawn;
		}

		/// <summary>A ball made on the floor, as a frog makes it.</summary>
		private static Transform Ball(Vector3 at)
		{
			// The ball is spawned straight from the "Misc" pool, and 0.1s of running lets its
			// components and FSM start.
			Transform ball = PoolManager.Pools["Misc"].Spawn(Managers.Prefabs.manaBallCollectablePrefab);
			ball.position = at;
			World.Run(0.1f);
			return ball;
		}

		/// <summary>A click on the ball: PlayMaker sends its FSM the system event MOUSE UP.</summary>
		private static void Click(Transform ball)
		{
			// This skips real mouse input.
			ball.GetComponent<PlayMakerFSM>().Fsm.Event("MOUSE UP");
		}

		private static ManaTree Tree()
		{
			return Managers.Mana.GetAllManaTrees()[0];
		}

		[Fact]
		public void AManaBallCollectedFliesToAnEmptySpotOfATreeAndTheManaRises()
		{
			NewGame(3);
			Assert.Equal(3, Tree().ManaCount);
			Transform ball = Ball(new Vector3(2, 0, -3));
			Click(ball);
			Assert.False(PoolManager.Pools["Misc"].IsSpawned(ball));
			ManaBallMissile missile = PoolManager.Pools["Misc"].GetComponentInChildren<ManaBallMissile>();
			Assert.Equal(new Vector3(2, 0, -3), missile.transform.position);
			Assert.NotNull(PoolManager.Pools["Misc"].transform.Find("ManaInfoIcon(Clone)"));
			Assert.True(missile.GetComponentInChildren<ParticleEmitter>().emit);
			World.Run(0.4f);
			Assert.Equal(3, Managers.Player.Mana);
			World.Run(0.2f);
			// The filled spot is found by exact position, so the missile must end exactly on it.
			ManaSpot spot = Array.Find(Tree().manaSpots, delegate(ManaSpot s) { return s.transform.position == missile.transform.position; });
			Assert.False(spot.Empty);
			Assert.Equal(4, Tree().ManaCount);
			Assert.Equal(4, Managers.Player.Mana);
			Assert.Equal("4", GameObject.Find("ManaLabel").GetComponent<SpriteText>().Text);
			Assert.False(missile.shadow.active);
			World.Run(1f);
			Assert.False(PoolManager.Pools["Misc"].IsSpawned(missile.transform));
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void WithEveryTreeFullABallSaysSoAndWaitsTillNightCollectsItIntoANewTree()
		{
			// Five mana fills the one tree, as the 5, 2, 0 spread shows.
			Cave c = NewGame(5);
			Transform ball = Ball(new Vector3(2, 0, -3));
			Click(ball);
			Assert.True(PoolManager.Pools["Misc"].IsSpawned(ball));
			Assert.Equal("The mana trees are full!", PoolManager.Pools["Texts"].GetComponentInChildren<SpriteText>().Text);
			Assert.NotNull(GameObject.Find("CastSpellArrow(Clone)"));
			Assert.Equal(5, Managers.Player.Mana);

			ManaTree second = ((GameObject)UnityEngine.Object.Instantiate(Managers.Prefabs.manaTreePrefab)).GetComponent<ManaTree>();
			Managers.Mana.RegisterManaTree(second);
			c.StartDay();
			// Night starts after a day, which collects the waiting ball into the newly registered
			// tree: 5 + 1 = 6.
			c.Game.StartNight();
			World.Run(0.1f);
			Assert.False(PoolManager.Pools["Misc"].IsSpawned(ball));
			World.Run(0.5f);
			Assert.Equal(1, second.ManaCount);
			Assert.Equal(6, Managers.Player.Mana);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void ManaIsSpreadOverTheTreesTreeByTreeAndDriftedTreesArePutBackAtNight()
		{
			Cave c = NewGame(7, delegate(Cave cave)
			{
				GameObject trees = GameObject.Find("ManaTrees");
				for (int i = 0; i < 2; i++)
				{
					((GameObject)UnityEngine.Object.Instantiate(cave.ManagersObject.GetComponent<PrefabManager>().manaTreePrefab)).transform.parent = trees.transform;
				}
			});
			Assert.Equal(new int[] { 5, 2, 0 }, Managers.Mana.GetAllManaTrees().Select(t => t.ManaCount));
			Assert.Equal(7, Managers.Player.Mana);
			ManaTree tree = Managers.Mana.GetAllManaTrees()[1];
			// The tree is moved off its place, and the night puts it back at (-5, 0, -4), keeping
			// the depth of -4.
			tree.transform.localPosition = new Vector3(95, 0, -4);
			c.StartDay();
			c.Game.StartNight();
			World.Run(0.1f);
			Assert.Equal(new Vector3(-5, 0, -4), tree.transform.localPosition);
			Assert.Empty(Host.Errors);
		}
	}
}
