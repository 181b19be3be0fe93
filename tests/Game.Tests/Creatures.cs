using System.Reflection;
using HutongGames.PlayMaker;
using UnityEngine;

namespace Game.Tests
{
	/// <summary>The creatures' part of a cave (Cave builds none): creature prefabs (two models with the clips their
	/// animators name, view/BubblePoint for the zzz icon, a sound; the frog and the whisp with their FSM graphs), their
	/// nests (what the shop builds: a placeable box with its NestPoint), the shop's creature tabs, rubble piles under
	/// @debrises, and gems dropped on the floor.</summary>
	internal static class Creatures
	{
		/// <summary>The size of a box that takes no click.</summary>
		public static readonly Vector3 Small = new Vector3(0.01f, 0.01f, 0.01f);

		/// <summary>A creature prefab with its coordinator (whose RequireComponents add the rest).</summary>
		public static T Creature<T>(string name, params string[] clips) where T : Component
		{
			GameObject prefab = Host.NewPrefab(name);
			prefab.AddComponent<AudioSource>();
			Transform view = Cave.Child(prefab.transform, "view").transform;
			Cave.Child(view, "BubblePoint");
			DoubleModelController models = prefab.AddComponent<DoubleModelController>();
			models.leftModel = Heroes.Model(view, "left", clips);
			models.rightModel = Heroes.Model(view, "right", clips);
			return prefab.AddComponent<T>();
		}

		public static TrollCoordinator Troll()
		{
			return Creature<TrollCoordinator>("Troll", "walk", "attack", "idle", "fallAsleep", "sleeping", "wakeUp");
		}

		public static GnomeCoordinator Gnome()
		{
			GnomeCoordinator gnome = Creature<GnomeCoordinator>("Gnome", "work", "walk", "idle", "fallAsleep", "sleeping", "wakeUp");
			gnome.GetComponent<GnomeWorkingScript>().workingSounds = new AudioClip[] { new AudioClip("dig", 0.5f) };
			return gnome;
		}

		public static GremlinCoordinator Gremlin()
		{
			return Creature<GremlinCoordinator>("Gremlin", "pickUp", "runningGem", "dropGem", "running", "fallAsleep", "sleeping", "wakeUp", "idle");
		}

		/// <summary>The frog and its graph (as the scene's FSM drives it, calling the frog's methods): woken, it finds
		/// the closest gem and jumps till it reaches it, eats, and after GemsToEat gems digests (DigestTime) and makes
		/// mana, then idles; sent to sleep it jumps to its nest and falls asleep. Two gems make a level 1 frog's ball.</summary>
		public static FrogCoordinator Frog()
		{
			FrogCoordinator frog = Creature<FrogCoordinator>("Frog", "walk", "eat", "idle", "fallAsleep", "sleeping", "wakeUp");
			frog.fsm = frog.GetComponent<PlayMakerFSM>();
			frog.jumpHeightModifiableModel = frog.transform.Find("view");
			FrogLevelScript level = frog.gameObject.AddComponent<FrogLevelScript>();
			level.digestingModelLvl1 = Cave.Child(frog.transform, "digesting1");
			level.digestingModelLvl2 = Cave.Child(frog.transform, "digesting2");
			level.digestingModelLvl3 = Cave.Child(frog.transform, "digesting3");
			level.gemsToEatLvl1 = 2;
			Fsm fsm = frog.fsm.Fsm;
			fsm.AddState("Sleeping").AddTransition("WAKE_UP", "Awake");
			fsm.AddState("Awake", new SendMessageAction("FrogWakeUp")).AddTransition("FINISHED", "Search");
			fsm.AddState("Search", new SendMessageAction("FindClosestGem")).AddTransition("FINISHED", "Jump");
			fsm.AddState("Jump", new SendMessageAction("JumpToGem")).AddTransition("JUMP_FINISHED", "Jump").AddTransition("GEM_REACHED", "Eat")
				.AddTransition("GEM_PICKED_BEFORE_ME", "Search");
			fsm.AddState("Eat", new SendMessageAction("EatGem"), new IntAddAction("RemainingGemsToEat", -1),
				new IntCompareAction("RemainingGemsToEat", 0, "FULL", null, "HUNGRY")).AddTransition("HUNGRY", "Search").AddTransition("FULL", "Digest");
			fsm.AddState("Digest", new SendMessageAction("DigestGem"), new WaitAction("DigestTime")).AddTransition("FINISHED", "Mana");
			fsm.AddState("Mana", new SendMessageAction("MakeMana"), new SetIntValueAction("RemainingGemsToEat", "GemsToEat")).AddTransition("FINISHED", "Idle");
			fsm.AddState("Idle", new SendMessageAction("AnimIdle")).AddTransition("GO_TO_SLEEP", "ToNest");
			fsm.AddState("ToNest", new SendMessageAction("JumpToNest")).AddTransition("JUMP_FINISHED", "ToNest").AddTransition("NEST_REACHED", "Asleep");
			fsm.AddState("Asleep", new SendMessageAction("FrogFallAsleep")).AddTransition("WAKE_UP", "Awake");
			frog.fsm.FsmVariables.GetFsmFloat("DigestTime").Value = 1f;
			return frog;
		}

		/// <summary>The nest the shop builds for the creature: placeable, sellable, with its NestPoint.</summary>
		public static GameObject Nest(Component creature)
		{
			GameObject prefab = Host.NewPrefab(creature.name + "Nest");
			prefab.AddComponent<BoxCollider>();
			prefab.AddComponent<PositionEditableScript>();
			prefab.AddComponent<SellableItem>();
			prefab.AddComponent<BuyableItem>();
			Cave.Child(prefab.transform, "NestPoint");
			prefab.AddComponent<CreatureNest>().creaturePrefab = creature.gameObject;
			return prefab;
		}

		/// <summary>A whisp's nest (placeable, sellable; its FSM hears day and night) and the whisp in it, whose graph
		/// hooks it to the clock and, when the day is about to end (EXPLODE), casts its magic and hides it.</summary>
		public static GameObject WhispNest()
		{
			GameObject prefab = Host.NewPrefab("WhispNest");
			prefab.AddComponent<BoxCollider>();
			prefab.AddComponent<PositionEditableScript>();
			prefab.AddComponent<SellableItem>();
			prefab.AddComponent<BuyableItem>();
			prefab.AddComponent<WhispNest>().fsm = prefab.AddComponent<PlayMakerFSM>();
			GameObject go = Cave.Child(prefab.transform, "Whisp");
			go.AddComponent<SphereCollider>();
			Whisp whisp = go.AddComponent<Whisp>();
			whisp.eyes = Cave.Child(go.transform, "eyes").transform;
			whisp.shadow = Cave.Child(go.transform, "shadow");
			WhispLevelScript level = go.AddComponent<WhispLevelScript>();
			level.level1Particles = Cave.Child(go.transform, "particles1");
			level.level2Particles = Cave.Child(go.transform, "particles2");
			level.level3Particles = Cave.Child(go.transform, "particles3");
			whisp.fsm = go.AddComponent<PlayMakerFSM>();
			whisp.fsm.Fsm.AddState("Hooked", new SendMessageAction("HookMe")).AddTransition("EXPLODE", "Magic");
			whisp.fsm.Fsm.AddState("Magic", new SendMessageAction("Magic"), new SendMessageAction("UnhookMe"), new SendMessageAction("HideWhisp"));
			return prefab;
		}

		/// <summary>A nest standing at that point of the cave (as a saved cave holds it), and its creature.</summary>
		public static T Place<T>(T creature, Vector3 at) where T : Component
		{
			return Place<T>(Nest(creature), at);
		}

		public static T Place<T>(GameObject nest, Vector3 at) where T : Component
		{
			GameObject placed = (GameObject)Object.Instantiate(nest, at, Quaternion.identity);
			World.Run(0.1f);
			return placed.GetComponentInChildren<T>();
		}

		/// <summary>The shop's tab sells the nest with B at those prices (its button calls TabButton.OnClick).</summary>
		public static TabButton Shop<B>(TabButton tab, GameObject nest, params int[] prices) where B : BuyButton
		{
			tab.tabButton.scriptWithMethodToInvoke = tab;
			tab.tabButton.methodToInvoke = "OnClick";
			tab.prices = prices;
			B button = tab.gameObject.AddComponent<B>();
			typeof(B).GetField("nestPrefab", BindingFlags.Public | BindingFlags.Instance).SetValue(button, nest);
			return tab;
		}

		/// <summary>Clicks the tab and, when the shop hands over a nest, places it with a click: the nest, or null.</summary>
		public static CreatureNest Buy(TabButton tab)
		{
			EZHost.Click(tab.tabButton);
			World.Run(0.1f);
			if (!Managers.Objects.BuyingManager.IsBuying)
			{
				return null;
			}
			GameObject nest = Managers.Objects.BuyingManager.BuyingItem.gameObject;
			Host.Click(nest);
			World.Run(0.1f);
			return nest.GetComponent<CreatureNest>();
		}

		/// <summary>A rubble pile under @debrises: a hoverable model, clickable once a gnome is free (the scene shrinks its
		/// box), its progress bar and working icon.</summary>
		public static Debris Pile(Vector3 at)
		{
			Debris debris = Cave.Child(GameObject.Find("@debrises").transform, "Debris").AddComponent<Debris>();
			debris.transform.position = at;
			GameObject model = Cave.Child(Cave.Child(debris.transform, "view").transform, "model");
			model.AddComponent<BoxCollider>().size = Small;
			model.AddComponent<PackedSprite>();
			model.AddComponent<ModelHoverScript>();
			model.AddComponent<ModelClickScript>();
			debris.progressBarPrefab = Host.NewPrefab("DebrisProgress");
			debris.progressBarPrefab.AddComponent<UIProgressBar>();
			debris.workingIconPrefab = Host.NewPrefab("WorkingIcon");
			GameObject icon = Cave.Child(debris.workingIconPrefab.transform, "icon");
			icon.AddComponent<BoxCollider>();
			icon.AddComponent<ModelObjectClickedScript>();
			return debris;
		}

		/// <summary>A gem dropped on the cave floor at that point.</summary>
		public static GemScript FloorGem(Vector3 at)
		{
			Transform gem = Managers.Gems.CreateNewGem(GEM_TYPE.GEM_1A);
			gem.parent = Managers.Objects.SweepingFloor.transform;
			gem.position = at;
			return gem.GetComponent<GemScript>();
		}

		public static void Click(Debris pile)
		{
			Host.Click(pile.transform.Find("view/model").gameObject);
		}
	}
}
