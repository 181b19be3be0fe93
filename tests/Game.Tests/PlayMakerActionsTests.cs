/*
 * Runs the project's PlayMaker actions inside real FSMs built in code, the way a scene's graph
 * would hold them. Added imitates the editor by calling Reset and then applying the inspector
 * values. Machine builds an Idle → Run → Idle FSM and sends GO at once, and Finished checks every
 * action of Run. Each test then reads the objects the actions touched, sends LEAVE to run the exit
 * behaviour, and checks Host.Errors for logged errors.
 */
using System;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The project's own PlayMaker actions, each entered from a state of an FSM
	/// as a scene's graph holds them, doing its job and finishing.</summary>
	public class PlayMakerActionsTests
	{
		/// <summary>An action as PlayMaker's editor adds it to a state: Reset, then the inspector's values.</summary>
		private static T Added<T>(Action<T> inspector) where T : FsmStateAction, new()
		{
			T action = new T();
			// Reset runs first so the defaults are in place; the lambda then overrides only what
			// the test sets.
			action.Reset();
			inspector(action);
			return action;
		}

		/// <summary>An FSM on the object: Idle, then on GO the state Run with the actions (entered at once), left for
		/// Idle on LEAVE.</summary>
		private static PlayMakerFSM Machine(GameObject owner, params FsmStateAction[] actions)
		{
			PlayMakerFSM fsm = owner.AddComponent<PlayMakerFSM>();
			fsm.Fsm.AddState("Idle").AddTransition("GO", "Run");
			fsm.Fsm.AddState("Run", actions).AddTransition("LEAVE", "Idle");
			// Because GO is sent here, the Run state's actions have already been entered when
			// Machine returns.
			fsm.Fsm.Event("GO");
			return fsm;
		}

		private static bool Finished(PlayMakerFSM fsm)
		{
			return Array.TrueForAll(fsm.Fsm.GetState("Run").Actions, a => a.Finished);
		}

		private static FsmGameObject Variable(string name)
		{
			// Refers to an FSM variable by name rather than a fixed object; the action reads or
			// writes that variable.
			return new FsmGameObject { UseVariable = true, Name = name };
		}

		private static FsmOwnerDefault Target(FsmGameObject go)
		{
			// Points an action at the given object instead of the FSM's owner.
			return new FsmOwnerDefault { OwnerOption = OwnerDefaultOption.SpecifyGameObject, GameObject = go };
		}

		private static T Child<T>(GameObject parent, string name) where T : Component
		{
			GameObject go = new GameObject(name);
			go.transform.parent = parent.transform;
			return go.AddComponent<T>();
		}

		[Fact]
		public void EarnAchievementActionEnteredFromAStateSetsItsFlagAndFinishes()
		{
			World.Fresh();
			new GameObject("Managers").AddComponent<Managers>();
			AchievementManager achievements = new GameObject("AchievementManager").AddComponent<AchievementManager>();
			PlayMakerFSM fsm = new GameObject("Board").AddComponent<PlayMakerFSM>();
			fsm.Fsm.AddState("Idle").AddTransition("WIN", "Earn");
			// This action is built without Reset; the one in Bonus, built through Added, keeps its
			// default achievement, which the test expects to mark the bonus level.
			fsm.Fsm.AddState("Earn", new EarnAchievementAction { achievementToEarn = EarnAchievementAction.ACHIEVEMENT.GAME_COMPLETED }).AddTransition("FINISHED", "Done");
			fsm.Fsm.AddState("Done").AddTransition("BONUS", "Bonus");
			fsm.Fsm.AddState("Bonus", Added<EarnAchievementAction>(a => { }), new ApplicationQuitAction()).AddTransition("FINISHED", "Quit");
			fsm.Fsm.AddState("Quit");

			// One WIN event runs Earn and, through FINISHED once its action is done, moves on to
			// Done.
			fsm.Fsm.Event("WIN");

			Assert.True(achievements.GameCompleted);
			Assert.False(achievements.BonusLevelCompleted);
			Assert.Equal("Done", fsm.Fsm.ActiveStateName);

			fsm.Fsm.Event("BONUS");
			Assert.True(achievements.BonusLevelCompleted);
			// ApplicationQuitAction shows up as a quit request on the host.
			Assert.True(Host.QuitRequested);
			Assert.Equal("Quit", fsm.Fsm.ActiveStateName);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void EnablingActionsSwitchOneTargetOrAllUnderAParentAndTheirExitRestoresWhereAsked()
		{
			World.Fresh();
			GameObject owner = new GameObject("Panel");
			UIButton button = owner.AddComponent<UIButton>();
			MeshRenderer single = Child<MeshRenderer>(owner, "Single");
			GameObject parent = new GameObject("Texts");
			MeshRenderer[] texts = { Child<MeshRenderer>(parent, "A"), Child<MeshRenderer>(parent, "B") };
			PackedSprite sprite = Child<PackedSprite>(owner, "Sprite");
			PackedSprite[] sprites = { Child<PackedSprite>(parent, "C"), Child<PackedSprite>(parent, "D") };
			ParticleEmitter[] emitters = { Child<ParticleEmitter>(owner, "Sparks"), Child<ParticleEmitter>(owner, "Smoke") };
			ParticleEmitter elsewhere = Child<ParticleEmitter>(parent, "Other");

			// Each target is switched by its own action; only the UI control and the particles are
			// set to undo their change on exit. A default FsmOwnerDefault means the FSM's owner,
			// so only the owner's two emitters start, not the one under the texts parent.
			PlayMakerFSM fsm = Machine(owner,
				Added<EnableUIControl>(a => { a.control = button; a.enable = false; a.resetOnExit = true; }),
				Added<MeshRendererEnablingAction>(a => { a.mRenderer = single; a.enable = false; }),
				Added<MeshRendererEnablingAction>(a => { a.parentObject = parent; a.enable = false; }),
				Added<PackedSpriteEnablingAction>(a => { a.pSprite = sprite; a.enable = false; }),
				Added<PackedSpriteEnablingAction>(a => { a.parentObject = parent; a.enable = false; }),
				Added<ParticlesEmit>(a => { a.emitter = new FsmOwnerDefault(); a.emit = true; a.reverseOnExit = true; }));

			Assert.True(Finished(fsm));
			Assert.False(button.controlIsEnabled);
			Assert.False(single.enabled);
			Assert.All(texts, r => Assert.False(r.enabled));
			Assert.False(sprite.enabled);
			Assert.All(sprites, s => Assert.False(s.enabled));
			Assert.All(emitters, e => Assert.True(e.emit));
			Assert.False(elsewhere.emit);

			fsm.Fsm.Event("LEAVE");
			Assert.True(button.controlIsEnabled);
			// Without a reset on exit, the renderer stays disabled after LEAVE.
			Assert.False(single.enabled);
			Assert.All(emitters, e => Assert.False(e.emit));
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void ChangeCameraSizeSetsAGivenCameraOnceOrTheOwnersEveryFrameAndLogsAMissingCamera()
		{
			World.Fresh();
			Camera given = new GameObject("GUICamera").AddComponent<Camera>();
			GameObject owner = new GameObject("CaveCamera");
			Camera own = owner.AddComponent<Camera>();
			PlayMakerFSM once = Machine(new GameObject("Zoomer"),
				Added<ChangeCameraSize>(a => { a.gameObject = Target(given.gameObject); a.size = 5f; }));
			// The size is read from the FSM variable zoom on every frame, so this action never
			// finishes and picks up the value set later.
			PlayMakerFSM every = Machine(owner,
				Added<ChangeCameraSize>(a => { a.gameObject = new FsmOwnerDefault(); a.size = new FsmFloat { UseVariable = true, Name = "zoom" }; a.everyFrame = true; }));
			Assert.True(Finished(once));
			Assert.Equal(5f, given.orthographicSize);
			Assert.False(Finished(every));

			every.FsmVariables.GetFsmFloat("zoom").Value = 7f;
			Host.Step(0.02f);
			Assert.Equal(7f, own.orthographicSize);
			Assert.Empty(Host.Errors);

			// The NoCamera object has no Camera, and the action logs exactly one error, which is
			// why the empty-errors check comes before this.
			Machine(new GameObject("NoCamera"), Added<ChangeCameraSize>(a => { a.gameObject = new FsmOwnerDefault(); }));
			Assert.Contains("Missing Camera Component!", Assert.Single(Host.Errors));
		}

		[Fact]
		public void ChangeTimeScaleSetsItAtOnceOrGraduallyInRealTimeAndResetsOnExitWhereAsked()
		{
			World.Fresh();
			PlayMakerFSM atOnce = Machine(new GameObject("Pause"), Added<ChangeTimeScale>(a => { a.changedValue = 0.5f; }));
			Assert.True(Finished(atOnce));
			Assert.Equal(0.5f, Time.timeScale);
			atOnce.Fsm.Event("LEAVE");
			// Without resetOnExit, the 0.5 scale stays after leaving.
			Assert.Equal(0.5f, Time.timeScale);

			PlayMakerFSM gradual = Machine(new GameObject("SlowDown"),
				Added<ChangeTimeScale>(a => { a.changeGradually = true; a.gradualChangeSpeed = 2f; a.resetOnExit = true; }));
			// The change runs in real time, so it keeps its pace while the scale itself falls: at
			// speed 2 it is between 0.4 and 0.6 after 0.26 s and at 0 after 0.52 s, and only then
			// does the action finish.
			World.Run(0.26f);
			Assert.InRange(Time.timeScale, 0.4f, 0.6f);
			Assert.False(Finished(gradual));
			World.Run(0.26f);
			Assert.Equal(0f, Time.timeScale);
			Assert.True(Finished(gradual));
			gradual.Fsm.Event("LEAVE");
			// resetOnExit puts the scale back to 1.
			Assert.Equal(1f, Time.timeScale);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void ChangeCursorShowsOneCursorOnEnteringAndAnotherOnLeaving()
		{
			World.Fresh();
			CursorManager cursors = new GameObject("CursorManager").AddComponent<CursorManager>();
			cursors.cursorHandler = new GameObject("CursorHandler");
			GameObject hand = Host.NewPrefab("Hand");
			GameObject arrow = Host.NewPrefab("Arrow");

			PlayMakerFSM fsm = Machine(new GameObject("Chest"), Added<ChangeCursor>(a => { a.OnEnterCursorPrefab = hand; a.OnExitCursorPrefab = arrow; }));
			Assert.True(Finished(fsm));
			Assert.Equal("Hand(Clone)", cursors.cursorHandler.transform.GetChild(0).name);

			fsm.Fsm.Event("LEAVE");
			// Destroy takes effect at the end of the frame, so a step is needed before only the
			// Arrow clone remains; the filter drops the handler's own Transform, which
			// GetComponentsInChildren includes.
			Host.Step(0.02f);
			Assert.Equal("Arrow(Clone)", Assert.Single(cursors.cursorHandler.GetComponentsInChildren<Transform>(), t => t.name != "CursorHandler").name);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void SpriteAnimationActionsPlayTheirAnimationAndFinishAtOnceOrAfterItsDuration()
		{
			World.Fresh();
			PackedSprite[] sprites = new PackedSprite[3];
			for (int i = 0; i < sprites.Length; i++)
			{
				sprites[i] = new GameObject("Sprite" + i).AddComponent<PackedSprite>();
				sprites[i].animations = new UVAnimation[] { new UVAnimation("blink", 4, 8f, 0) };
			}
			PlaySpriteAnimation atOnce = Added<PlaySpriteAnimation>(a => { a.sprite = sprites[0]; a.animationName = "blink"; });
			PlaySpriteAnimation timed = Added<PlaySpriteAnimation>(a =>
			{
				a.sprite = sprites[1];
				a.animationName = "blink";
				a.finishAfterAnimationDuration = true;
				a.randomizeFirstFrame = true;
				a.exitRevertsToStatic = true;
			});
			// Like the timed action, this older action reverts its sprite to static on exit.
			SpriteAnimation obsolete = Added<SpriteAnimation>(a => { a.spriteToAnim = sprites[2]; a.animationName = "blink"; a.exitRevertsToStatic = true; });
			PlayMakerFSM fsm = Machine(new GameObject("Icon"), atOnce, timed, obsolete);

			Host.Step(0.02f);
			Assert.All(sprites, s => Assert.Equal("blink", s.GetCurAnim().name));
			// Without finishAfterAnimationDuration the first action finishes on entering; the
			// other two wait for the animation to run, which the 0.5 s run below covers.
			Assert.True(atOnce.Finished);
			Assert.False(timed.Finished);
			Assert.False(obsolete.Finished);
			World.Run(0.5f);
			Assert.True(Finished(fsm));

			fsm.Fsm.Event("LEAVE");
			// Only the first sprite keeps its animation after LEAVE; the two with
			// exitRevertsToStatic have no current animation.
			Assert.Equal("blink", sprites[0].GetCurAnim().name);
			Assert.Null(sprites[1].GetCurAnim());
			Assert.Null(sprites[2].GetCurAnim());
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void PoolActionsSpawnAtTheOwnersOffsetOrTheWorldPositionAndDespawnTheSpawnedObject()
		{
			World.Fresh();
			Transform spark = Host.NewPrefab("Spark").transform;
			ParticleEmitter smoke = Host.NewPrefab("Smoke").AddComponent<ParticleEmitter>();
			GameObject owner = new GameObject("Dragon");
			owner.transform.position = new Vector3(10, 0, 0);
			PlayMakerFSM fsm = Machine(owner,
				Added<PoolSpawnObjectAction>(a =>
				{
					a.poolName = "Particles";
					a.prefab = spark;
					// positionY replaces the vector's y, so the owner's (10, 0, 0) plus (1, 5, 3)
					// gives the asserted (11, 5, 3).
					a.positionVector = new Vector3(1, 2, 3);
					a.positionY = 5f;
					a.rotationY = 90f;
					a.reparent = true;
					a.spawnedObject = Variable("spark");
				}),
				Added<PoolSpawnObjectAction>(a =>
				{
					a.poolName = "Particles";
					a.useEmitterPrefab = true;
					a.emitterPrefab = smoke;
					// With a world position and only z set, the smoke lands at (0, 0, -2), and
					// with reparent left unset it stays under the pool's group.
					a.positionIsLocal = false;
					a.positionZ = -2f;
					a.spawnedObject = Variable("smoke");
				}));
			// The despawn uses the spark variable that the first spawn filled; reparent puts the
			// spark back under the pool group.
			fsm.Fsm.AddState("Despawn", Added<PoolDespawnObjectAction>(a => { a.poolName = "Particles"; a.objectToDespawn = Target(Variable("spark")); a.reparent = true; }));
			// Run gets a CLEAR transition so the FSM can reach the despawn state.
			fsm.Fsm.GetState("Run").AddTransition("CLEAR", "Despawn");

			Assert.True(Finished(fsm));
			Transform sparkSpawned = fsm.FsmVariables.GetFsmGameObject("spark").Value.transform;
			Assert.Equal("Spark(Clone)", sparkSpawned.name);
			Assert.Equal(new Vector3(11, 5, 3), sparkSpawned.position);
			Assert.Equal(90f, sparkSpawned.eulerAngles.y, 3);
			Assert.Same(owner.transform, sparkSpawned.parent);
			Transform smokeSpawned = fsm.FsmVariables.GetFsmGameObject("smoke").Value.transform;
			Assert.NotNull(smokeSpawned.GetComponent<ParticleEmitter>());
			Assert.Equal(new Vector3(0, 0, -2), smokeSpawned.position);
			Assert.Same(PoolManager.Pools["Particles"].group, smokeSpawned.parent);

			fsm.Fsm.Event("CLEAR");
			Assert.True(fsm.Fsm.GetState("Despawn").Actions[0].Finished);
			Assert.False(PoolManager.Pools["Particles"].IsSpawned(sparkSpawned));
			Assert.False(sparkSpawned.gameObject.active);
			Assert.Same(PoolManager.Pools["Particles"].group, sparkSpawned.parent);
			Assert.True(PoolManager.Pools["Particles"].IsSpawned(smokeSpawned));
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void UIButtonActionSendsTheButtonsClickHoverAndDehoverToItsFsmUntilTheStateIsLeft()
		{
			World.Fresh();
			UIButton button = new GameObject("MapButton").AddComponent<UIButton>();
			PlayMakerFSM fsm = Machine(button.gameObject, Added<UIButtonAction>(a =>
			{
				a.button = button;
				a.clickEvent = new FsmEvent("CLICK");
				a.hoverEvent = new FsmEvent("HOVER");
				a.dehoverEvent = new FsmEvent("DEHOVER");
			}));
			fsm.Fsm.GetState("Run").AddTransition("CLICK", "Idle");
			Assert.True(Finished(fsm));

			// The second hover sends nothing because the button is already hovered; the click
			// sends a HOVER before CLICK.
			EZHost.Hover(button);
			EZHost.Hover(button);
			EZHost.Unhover(button);
			EZHost.Click(button);
			Assert.Equal(new[] { "GO", "HOVER", "DEHOVER", "HOVER", "CLICK" }, fsm.Fsm.EventsSent);
			Assert.Equal("Idle", fsm.Fsm.ActiveStateName);

			// CLICK moved the FSM back to Idle and the action stopped listening, so this click
			// sends nothing.
			EZHost.Click(button);
			Assert.Equal(5, fsm.Fsm.EventsSent.Count);
			Assert.Empty(Host.Errors);
		}
	}
}
