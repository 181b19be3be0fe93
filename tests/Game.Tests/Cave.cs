using System;
using System.Reflection;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;

namespace Game.Tests
{
	/// <summary>The cave scene as the game's scripts find it: the Managers object with its managers, the objects that
	/// ObjectManager finds by name or type, GUIManager's references, the sounds, and the prefabs that PrefabManager,
	/// GemManager and the cave's dialogs instantiate. Build it inside Host.LoadScene (Load does that), or register it
	/// as a scene the game loads (Register). Art is blank: objects carry only the components the code looks up.</summary>
	public class Cave
	{
		public GameObject ManagersObject;
		public CaveGameManager Game;
		/// <summary>Null unless built with init: a new game, or a restored one when a save is being loaded.</summary>
		public InitializationManager Init;
		public SaveDataContainer SaveData;
		public Clock Clock;
		public DayCounterScript DayCounter;
		public ClockButton ClockButton;
		public StartDayButton StartDayButton;
		public StartNightButton StartNightButton;
		public InfoTutorial InitialTutorial;
		public EscapeMenuScript EscapeMenu;
		public GameObject Gui;
		/// <summary>The dialogs' prefabs: a "board" child with OKButton and CancelButton (UIButton + ObjectClickedScript).</summary>
		public GameObject LowFoodWarning;
		public GameObject FullChestsWarning;
		public GameObject NestPrefab;
		public GameObject EggPrefab;
		public GameObject DragonPrefab;
		/// <summary>Its prefabs (set after more): every prefab of PrefabManager and the dragon, for a load to make again.</summary>
		public SaveGameManager Saves;

		/// <summary>The cave built last (by Load, or by the game loading a registered scene).</summary>
		public static Cave Last;

		private static readonly Assembly GameAssembly = typeof(Managers).Assembly;
		private EditHidingPanelScript editHidingPanel;

		/// <summary>Loads the cave as a scene. With init, InitializationManager builds a new game (or restores one).</summary>
		public static Cave Load(bool init = false, Action<Cave> more = null)
		{
			Host.LoadScene(() => Build(init, more));
			return Last;
		}

		/// <summary>Registers the cave as the scene the game loads under that name (a saved chapter, a map choice).</summary>
		public static void Register(string scene, bool init = true, Action<Cave> more = null)
		{
			Host.RegisterScene(scene, () => Build(init, more));
		}

		/// <summary>A new game (InitializationManager's), loaded and settled; more runs inside the scene's build.</summary>
		public static Cave NewGame(Action<Cave> more = null)
		{
			World.Fresh();
			Cave c = Load(true, more);
			World.Run(2f);
			return c;
		}

		/// <summary>Clicks the clock button and lets the morning settle (eggs become clickable, dragons wake).</summary>
		public void StartDay()
		{
			EZHost.Click(ClockButton.GetComponent<UIButton>());
			World.Run(1f);
		}

		/// <summary>A whole day: started by the clock button, ended at once by the start-night button.</summary>
		public void DayAndNight()
		{
			StartDay();
			EZHost.Click(StartNightButton.GetComponent<UIButton>());
			World.Run(0.1f);
		}

		/// <summary>Cracks the nest's egg with five clicks (an egg that is never empty) and returns the dragon hatched.</summary>
		public static GameObject Hatch(NestScript nest)
		{
			EggScript egg = nest.Egg;
			egg.emptyProbability = 0f;
			for (int i = 0; i < 5; i++)
			{
				Host.Click(egg.gameObject);
			}
			World.Run(0.1f);
			return nest.Dragon;
		}

		/// <summary>A GUI progress bar driven by the script T (the food or gem bar of the cave's GUI).</summary>
		public static UIProgressBar Bar<T>() where T : MonoBehaviour
		{
			GameObject go = new GameObject(typeof(T).Name);
			go.AddComponent<BoxCollider>();
			UIProgressBar bar = go.AddComponent<UIProgressBar>();
			go.AddComponent<T>();
			return bar;
		}

		/// <summary>Creates and wires the cave's objects; call it inside a scene's build.</summary>
		public static Cave Build(bool init = false, Action<Cave> more = null)
		{
			Cave c = new Cave();
			Last = c;
			c.BuildManagers();
			c.BuildNamedObjects();
			c.BuildGui();
			c.BuildPrefabs();
			if (init)
			{
				c.Init = new GameObject("InitializationManager").AddComponent<InitializationManager>();
			}
			if (more != null)
			{
				more(c);
			}
			c.Saves.prefabs = c.SavedPrefabs();
			return c;
		}

		private void BuildManagers()
		{
			ManagersObject = new GameObject("Managers");
			ManagersObject.AddComponent<Managers>();
			ManagersObject.AddComponent<CaveGameState>();
			ManagersObject.AddComponent<GameDataSaver>();
			ManagersObject.GetComponent<PlayerManager>().possibleArtifacts = (PRODUCT_TYPE[])Enum.GetValues(typeof(PRODUCT_TYPE));
			Fill(ManagersObject.GetComponent<AudioManager>(), 0);
			Fill(ManagersObject.GetComponent<DisplayManager>(), 0);

			Game = Add<CaveGameManager>();
			editHidingPanel = Add<EditManager>().gameObject.AddComponent<EditHidingPanelScript>();
			Add<BuyingManager>();
			Add<SellingManager>();
			Add<QuestManager>().gameObject.AddComponent<GameDataSaver>();
			Add<ReminderManager>();
			Add<AchievementManager>();
			Add<HeroEssenceManager>();
			Add<DragonManager>();
			Add<CreatureManager>();
			Add<HeroManager>().configs = new HeroManager.HeroManagerConfig[] { new HeroManager.HeroManagerConfig() };
			Add<ChestManager>();
			Add<DifficultyManager>();
			Add<Corrector>();
			Add<DebrisManager>();
			Add<CaveJewelerySwapManager>();
			Fill(Add<JeweleryGemManager>(), 0);
			Saves = Add<SaveGameManager>();
			SaveData = Add<SaveDataContainer>();
			SaveData.gameObject.AddComponent<GameDataSaver>();
			Add<CursorManager>().cursorHandler = new GameObject("CursorHandler");

			ExpertStarsManager stars = Add<ExpertStarsManager>();
			stars.gameObject.AddComponent<GameDataSaver>();
			Fill(stars, 0);
			stars.goldLabelText.AddComponent<SpriteText>();
			stars.goldLabelTextReversed.AddComponent<SpriteText>();
			stars.starsSummary.AddComponent<SpriteText>();

			TutorialManager tutorial = Add<TutorialManager>();
			tutorial.skipTutorialBoard = Dialog("SkipTutorialBoard", "SkipTutorialBoard", "OKButton", "CancelButton");
			InitialTutorial = Child(tutorial.transform, "InitialBoard").AddComponent<InfoTutorial>();
			InitialTutorial.boardPrefab = Dialog("InitialBoardBoard", null, "@OKButton");
			tutorial.initialBoard = InitialTutorial;

			Wizard wizard = Add<Wizard>();
			wizard.frozenTimeSpell = Spell<FrozenTimeSpell>(wizard);
			wizard.partyTimeSpell = Spell<PartyTimeSpell>(wizard);
			wizard.mamaCursorSpell = Spell<MamaCursorSpell>(wizard);
		}

		private void BuildNamedObjects()
		{
			GameObject cave = new GameObject("Cave");
			foreach (string name in new string[] { "WhispNests", "Nests", "CreatureNests", "SpawnPoints", "Racks", "ManaTrees", "Chests", "@debrises", "@EditBorders" })
			{
				Child(cave.transform, name);
			}
			Child(cave.transform, "SweepingFloor").AddComponent<SweepingFloorScript>();
			Child(cave.transform, "DragonWalkingArea").AddComponent<Area>();
			// The plane that edit mode's FollowCursor projects the mouse onto: on its layer, wide enough for the cave.
			GameObject editPlane = Child(cave.transform, "EditPlane");
			editPlane.AddComponent<BoxCollider>();
			editPlane.layer = LayerMask.NameToLayer("EditPlane");
			editPlane.transform.localScale = new Vector3(100, 100, 1);
			GameObject fader = Child(cave.transform, "NightFader");
			fader.AddComponent<MeshRenderer>();
			Clips(fader, 1f, "FadeAlphaNight", "FadeAlphaDay");
			new GameObject("CaveNight");

			foreach (string name in new string[] { "CaveCamera", "NightCamera", "GUICamera", "JeweleryCamera", "SchoolCamera" })
			{
				new GameObject(name).AddComponent<Camera>();
			}

			GameObject jewelery = new GameObject("Jewelery");
			foreach (string name in new string[] { "@basket", "@MoneyLabelJewelery", "@JeweleryGems" })
			{
				Child(jewelery.transform, name);
			}
			Child(jewelery.transform, "@JeweleryGemLabels").AddComponent<JeweleryGemLabels>();
			Child(jewelery.transform, "ProductHandler").AddComponent<ProductHandler>();
			Child(jewelery.transform, "JeweleryChest").AddComponent<Area>();

			School school = new GameObject("School").AddComponent<School>();
			Fill(school, 0);
			school.price.prices = new int[] { 10 };
			Add<CaveSchoolSwapManager>().school = school;
		}

		private void BuildGui()
		{
			Gui = new GameObject("GUI");
			GUIManager gui = ManagersObject.GetComponent<GUIManager>();

			DayCounter = Child(Gui.transform, "DayCounter").AddComponent<DayCounterScript>();
			DayCounter.gameObject.AddComponent<GameDataSaver>();
			Fill(DayCounter, 0);
			gui.dayCounter = DayCounter;

			Clock = Child(Gui.transform, "Clock").AddComponent<Clock>();
			Clock.dayTimes = new float[] { 60f };
			Clock.dayCounter = DayCounter;
			Fill(Clock, 0);
			gui.clock = Clock;

			LowFoodWarning = Dialog("LowFoodWarning", "board", "OKButton", "CancelButton");
			FullChestsWarning = Dialog("FullChestsWarning", "board", "OKButton", "CancelButton");
			ClockButton = Button<ClockButton>("ClockButton", "OnClick");
			ClockButton.lowFoodWarning = LowFoodWarning;
			ClockButton.fullChestsWarning = FullChestsWarning;
			gui.clockButton = ClockButton.GetComponent<UIButton>();
			StartDayButton = Button<StartDayButton>("StartDayButton", "OnClick");
			StartDayButton.lowFoodWarning = LowFoodWarning;
			StartDayButton.fullChestsWarning = FullChestsWarning;
			gui.startDayButton = StartDayButton.GetComponent<UIButton>();
			StartNightButton = Button<StartNightButton>("StartNightButton", "OnClick");

			gui.shopButton = Button<SchoolButton>("ShopButton", "Show").gameObject;
			gui.shopButton.active = false;
			gui.moneyTopPanel = Child(Gui.transform, "MoneyTopPanel").AddComponent<ManualTrigger>().transform;
			gui.spellBar = Child(Gui.transform, "SpellBar").AddComponent<ManualTrigger>().transform;
			gui.panelDragons = Child(Gui.transform, "PanelDragons").AddComponent<UIPanel>();
			gui.panelStuff = Child(Gui.transform, "PanelStuff").AddComponent<UIPanel>();
			gui.panelCreatures = Child(Gui.transform, "PanelCreatures").AddComponent<UIPanel>();

			GameObject menu = Child(Gui.transform, "EscapeMenu");
			menu.AddComponent<TransitionScript>().showAtStart = false;
			menu.AddComponent<ManualTrigger>();
			menu.AddComponent<ChangeTimeScaleAction>();
			EscapeMenu = menu.AddComponent<EscapeMenuScript>();
			EscapeMenu.caveBlocker = Child(menu.transform, "CaveBlocker").AddComponent<BoxCollider>();
			gui.escapeMenu = EscapeMenu;

			Fill(gui, 1);
			foreach (TabButton tab in new TabButton[] { gui.buyDragon1Button, gui.buyDragon2Button, gui.buyDragon3Button, gui.buyFoodRackButton,
				gui.buyManaTreeButton, gui.buyChestButton, gui.buyChefButton, gui.buyTrollButton, gui.buyGremlinButton, gui.buyGnomeButton,
				gui.buyFrogButton, gui.buyWhispButton })
			{
				tab.prices = new int[] { 10 };
			}
			gui.spell1Button.spell = Wizard.SPELLS.FROZEN_TIME;
			gui.spell2Button.spell = Wizard.SPELLS.PARTY_TIME;
			gui.spell3Button.spell = Wizard.SPELLS.MAMA_CURSOR;

			EditHidingPanelScript panel = editHidingPanel;
			panel.tabs = Child(Gui.transform, "Tabs");
			panel.jeweleryButton = gui.jeweleryButton.gameObject;
			panel.editButton = gui.editButton.gameObject;
			panel.editButtonX = gui.editXButton.gameObject;
			panel.sellButton = gui.sellButton.gameObject;
			panel.shopButton = gui.shopButton;
			gui.editHidingPanel = panel;
		}

		private void BuildPrefabs()
		{
			PrefabManager prefabs = ManagersObject.GetComponent<PrefabManager>();
			prefabs.foodPrefabLvl1 = Food("FoodLvl1");
			prefabs.foodPrefabLvl2 = Food("FoodLvl2");
			prefabs.foodPrefabLvl3 = Food("FoodLvl3");
			prefabs.partyFoodPrefab = Food("PartyFood");
			prefabs.foodParticles = Host.NewPrefab("FoodParticles").AddComponent<ManualTrigger>().transform;
			prefabs.gemParticles = Host.NewPrefab("GemParticles").AddComponent<ManualTrigger>().transform;
			prefabs.fillRackButtonPrefab = Bubble<FillRackButton>("FillRackButton").transform;
			UIButton fill = prefabs.fillRackButtonPrefab.gameObject.AddComponent<UIButton>();
			fill.scriptWithMethodToInvoke = prefabs.fillRackButtonPrefab.GetComponent<FillRackButton>();
			fill.methodToInvoke = "OnClick";
			prefabs.chestProgressPrefab = Bubble<ChestProgressScript>("ChestProgress").transform;
			GameObject bar = Child(prefabs.chestProgressPrefab, "Bar");
			bar.AddComponent<ProgressBarFiller>();
			Child(prefabs.chestProgressPrefab, "Text").AddComponent<SpriteText>();
			prefabs.foodIconPrefab = Bubble("FoodIcon");
			prefabs.foodIconPrefab.gameObject.AddComponent<HungerBubbleScript>();
			Clips(prefabs.foodIconPrefab.gameObject, 1f, "hungerBubble");
			prefabs.zzzIconPrefab = Bubble("ZzzIcon");
			prefabs.infoTextBig = InfoText("InfoTextBig");
			prefabs.infoTextSmall = InfoText("InfoTextSmall");
			prefabs.foodInfoIcon = Icon("FoodInfoIcon");
			prefabs.gemInfoIcon = Icon("GemInfoIcon");
			prefabs.essenceInfoIcon = Icon("EssenceInfoIcon");
			prefabs.manaInfoIcon = Icon("ManaInfoIcon");
			prefabs.populationInfoIcon = Icon("PopulationInfoIcon");
			prefabs.goldInfoIcon = Icon("GoldInfoIcon");

			EggPrefab = Egg();
			NestPrefab = Buildable<NestScript>("Nest1").gameObject;
			Child(Child(NestPrefab.transform, "view").transform, "NestPoint");
			NestPrefab.GetComponent<NestScript>().eggPrefab = EggPrefab;
			prefabs.nest1Prefab = NestPrefab;

			Chest chest = Buildable<Chest>("Chest");
			chest.gameObject.tag = "Chest";
			chest.chestLvl1 = ChestSprite(chest, "ChestLvl1");
			chest.chestLvl2 = ChestSprite(chest, "ChestLvl2");
			chest.chestLvl3 = ChestSprite(chest, "ChestLvl3");
			prefabs.chestPrefab = chest.gameObject;

			FoodRack rack = Buildable<FoodRack>("FoodRack");
			Child(rack.transform, "FoodPoint");
			prefabs.foodRackPrefab = rack.gameObject;

			ManaTree tree = Buildable<ManaTree>("ManaTree");
			tree.manaSpots = new ManaSpot[5];
			for (int i = 0; i < tree.manaSpots.Length; i++)
			{
				tree.manaSpots[i] = Child(tree.transform, "ManaSpot" + i).AddComponent<ManaSpot>();
			}
			prefabs.manaTreePrefab = tree.gameObject;
			prefabs.chefPrefab = Chef();

			GemManager gems = ManagersObject.GetComponent<GemManager>();
			gems.gemTypes = (GEM_TYPE[])Enum.GetValues(typeof(GEM_TYPE));
			gems.gemPrefabs = new Transform[gems.gemTypes.Length];
			for (int i = 0; i < gems.gemTypes.Length; i++)
			{
				gems.gemPrefabs[i] = Gem(gems.gemTypes[i]);
			}
			FillPrefabs(prefabs);
		}

		// --- Builders ---

		private T Add<T>() where T : Component
		{
			return new GameObject(typeof(T).Name).AddComponent<T>();
		}

		internal static GameObject Child(Transform parent, string name)
		{
			GameObject go = new GameObject(name);
			go.transform.parent = parent;
			return go;
		}

		internal static void Clips(GameObject go, float length, params string[] names)
		{
			Animation animation = go.GetComponent<Animation>();
			if (animation == null)
			{
				animation = go.AddComponent<Animation>();
			}
			foreach (string name in names)
			{
				animation.AddClip(new AnimationClip(name, length), name);
			}
		}

		private T Button<T>(string name, string method) where T : MonoBehaviour
		{
			GameObject go = Child(Gui.transform, name);
			go.AddComponent<BoxCollider>();
			UIButton button = go.AddComponent<UIButton>();
			T script = go.AddComponent<T>();
			button.scriptWithMethodToInvoke = script;
			button.methodToInvoke = method;
			return script;
		}

		private static T Spell<T>(Wizard wizard) where T : AbstractSpell
		{
			GameObject go = Child(wizard.transform, typeof(T).Name);
			go.AddComponent<PlayMakerFSM>();
			T spell = go.AddComponent<T>();
			Fill(spell, 0);
			return spell;
		}

		/// <summary>A dialog's prefab: buttons (UIButton that calls its ObjectClickedScript) under the board child.</summary>
		internal static GameObject Dialog(string name, string board, params string[] buttons)
		{
			GameObject prefab = Host.NewPrefab(name);
			Transform parent = board == null ? prefab.transform : Child(prefab.transform, board).transform;
			foreach (string buttonName in buttons)
			{
				GameObject go = Child(parent, buttonName);
				go.AddComponent<BoxCollider>();
				UIButton button = go.AddComponent<UIButton>();
				button.scriptWithMethodToInvoke = go.AddComponent<ObjectClickedScript>();
				button.methodToInvoke = "OnClick";
			}
			return prefab;
		}

		/// <summary>What the shop builds and edit mode moves: a sellable object that follows the cursor. SellableItem
		/// comes after PositionEditableScript, so in selling mode its sell cursor is the one the mouse shows.</summary>
		private static T Buildable<T>(string name) where T : MonoBehaviour
		{
			GameObject prefab = Host.NewPrefab(name);
			prefab.AddComponent<BoxCollider>();
			prefab.AddComponent<PositionEditableScript>();
			prefab.AddComponent<SellableItem>();
			prefab.AddComponent<GameDataSaver>();
			return prefab.AddComponent<T>();
		}

		private static PackedSprite ChestSprite(Chest chest, string name)
		{
			PackedSprite sprite = Child(chest.transform, name).AddComponent<PackedSprite>();
			sprite.animations = new UVAnimation[] { new UVAnimation("open", 5, 15f, 0), new UVAnimation("close", 5, 15f, 0) };
			return sprite;
		}

		private static Transform Food(string name)
		{
			GameObject prefab = Host.NewPrefab(name);
			prefab.AddComponent<Animation>();
			FoodScript food = prefab.AddComponent<FoodScript>();
			food.model = Child(prefab.transform, "model").transform;
			food.shadow = Child(prefab.transform, "shadow").transform;
			return prefab.transform;
		}

		/// <summary>A pooled bubble over a cave object, that leaves with its bubbleDown animation.</summary>
		private static T Bubble<T>(string name) where T : MonoBehaviour
		{
			GameObject prefab = Host.NewPrefab(name);
			prefab.AddComponent<BoxCollider>();
			Clips(prefab, 0.3f, "bubbleDown");
			return prefab.AddComponent<T>();
		}

		/// <summary>An info text that goes back to the "Texts" pool two seconds after it is spawned.</summary>
		internal static Transform InfoText(string name)
		{
			GameObject prefab = Host.NewPrefab(name);
			GameObject text = Child(prefab.transform, "Text");
			text.AddComponent<MeshRenderer>();
			text.AddComponent<SpriteText>();
			prefab.AddComponent<InfoTextScript>();
			PoolDespawnObjectAction despawn = new PoolDespawnObjectAction();
			despawn.Reset();
			despawn.poolName = "Texts";
			despawn.objectToDespawn = new FsmOwnerDefault();
			PlayMakerFSM fsm = prefab.AddComponent<PlayMakerFSM>();
			fsm.Fsm.AddState("Shown", new WaitAction(2f)).AddTransition("FINISHED", "Gone");
			fsm.Fsm.AddState("Gone", despawn);
			return prefab.transform;
		}

		private static Transform Icon(string name)
		{
			GameObject prefab = Host.NewPrefab(name);
			prefab.AddComponent<PlayMakerFSM>();
			GraphicalInfoText icon = prefab.AddComponent<GraphicalInfoText>();
			icon.fsm = prefab.GetComponent<PlayMakerFSM>();
			icon.text = Child(prefab.transform, "Text").AddComponent<SpriteText>();
			return prefab.transform;
		}

		private static Transform Gem(GEM_TYPE type)
		{
			GameObject prefab = Host.NewPrefab("Gem" + type);
			Clips(prefab, 0.3f, "gemScaleDown");
			prefab.AddComponent<BoxCollider>();
			prefab.AddComponent<GemScript>().type = type;
			prefab.AddComponent<GemPickUp>();
			prefab.AddComponent<ChangeCursorAction>();
			prefab.AddComponent<GemPickUpAction>();
			// The model is what the mouse finds: hovering it forwards the trigger to the gem (cursor, pick-up).
			GameObject model = Child(Child(prefab.transform, "view").transform, "@model");
			model.AddComponent<MeshRenderer>();
			model.AddComponent<BoxCollider>();
			model.AddComponent<OnHoverTrigger>();
			model.AddComponent<ForwardTriggerToGameObjectAction>();
			return prefab.transform;
		}

		/// <summary>The chef: seven food positions, an animated model with a skinned mesh, a particle emitter, a trigger.</summary>
		private static GameObject Chef()
		{
			ChefScript chef = Buildable<ChefScript>("Chef");
			chef.gameObject.AddComponent<ManualTrigger>();
			for (int i = 1; i <= 7; i++)
			{
				Child(chef.transform, "FoodPosition" + i);
			}
			GameObject model = Child(chef.transform, "model");
			Clips(model, 1f, "cooking", "finishedCooking", "sleeping", "wakeUp");
			model.animation.wrapMode = WrapMode.Loop;
			Child(model.transform, "mesh").AddComponent<SkinnedMeshRenderer>();
			Child(chef.transform, "particles").AddComponent<ParticleEmitter>();
			chef.chef1Material = new Material();
			chef.chef2Material = new Material();
			chef.chef3Material = new Material();
			return chef.gameObject;
		}

		private GameObject Egg()
		{
			GameObject prefab = Host.NewPrefab("Egg");
			Clips(prefab, 0.5f, "PokeEgg", "hatch");
			EggScript egg = prefab.AddComponent<EggScript>();
			egg.animPokeEgg = prefab.animation;
			egg.animHatch = prefab.animation;
			egg.dragonPrefab = DragonPrefab = Dragon();
			return prefab;
		}

		/// <summary>The first dragon: a left and a right model (animations, skinned mesh), view/GemCreator, BubblePoint.</summary>
		private static GameObject Dragon()
		{
			GameObject prefab = Host.NewPrefab("Dragon");
			prefab.AddComponent<BoxCollider>();
			prefab.AddComponent<AudioSource>();
			Clips(prefab, 0.5f, "dragonDamageDeal");
			Transform view = Child(prefab.transform, "view").transform;
			Child(view, "GemCreator");
			Child(prefab.transform, "BubblePoint");
			DoubleModelController models = prefab.AddComponent<DoubleModelController>();
			models.leftModel = DragonModel(view, "left");
			models.rightModel = DragonModel(view, "right");
			prefab.AddComponent<DebrisProximityChecker>();
			prefab.AddComponent<DragonAnimator>();
			prefab.AddComponent<DragonCoordinator>();
			prefab.AddComponent<GameDataSaver>();
			DragonLevelScript level = prefab.GetComponent<DragonLevelScript>();
			level.babyMaterial = new Material();
			level.normalMaterial = new Material();
			level.adultMaterial = new Material();
			level.levelUpClip = new AudioClip("levelUp", 1f);
			return prefab;
		}

		private static GameObject DragonModel(Transform view, string name)
		{
			GameObject model = Child(view, name);
			Clips(model, 1f, "walk", "idle2", "eat", "fallAsleep", "wakeUp", "sleeping", "attack", "makeGem", "dead");
			Child(model.transform, "mesh").AddComponent<SkinnedMeshRenderer>();
			return model;
		}

		/// <summary>A pooled icon over a dragon's head: an animated sprite.</summary>
		private static Transform Bubble(string name)
		{
			GameObject prefab = Host.NewPrefab(name);
			prefab.AddComponent<MeshRenderer>();
			prefab.AddComponent<PackedSprite>().animations = new UVAnimation[] { new UVAnimation(name, 4, 8f, -1) };
			return prefab.transform;
		}

		// --- Blank placeholders ---

		/// <summary>Gives every null public field of an engine type a blank placeholder under the component's object:
		/// a GameObject, or a new GameObject with the field's component (its own fields filled too while depth lasts),
		/// a blank sound; sound arrays get one. Fields set before are kept; abstract types are left null.</summary>
		internal static void Fill(MonoBehaviour owner, int depth)
		{
			foreach (FieldInfo field in owner.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				Type type = field.FieldType;
				if (type == typeof(AudioClip[]) || type == typeof(AudioSource[]))
				{
					Array array = (Array)field.GetValue(owner);
					if (array == null || array.Length == 0)
					{
						array = Array.CreateInstance(type.GetElementType(), 1);
						array.SetValue(Blank(type.GetElementType(), field.Name, owner.transform, 0), 0);
						field.SetValue(owner, array);
					}
				}
				else if (typeof(UnityEngine.Object).IsAssignableFrom(type) && (UnityEngine.Object)field.GetValue(owner) == null)
				{
					field.SetValue(owner, Blank(type, field.Name, owner.transform, depth));
				}
			}
		}

		private static object Blank(Type type, string name, Transform parent, int depth)
		{
			if (type == typeof(AudioClip))
			{
				return new AudioClip(name, 1f);
			}
			if (type.IsAbstract || (type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type)))
			{
				return null;
			}
			GameObject go = Child(parent, name);
			if (typeof(AutoSpriteControlBase).IsAssignableFrom(type))
			{
				go.AddComponent<BoxCollider>();
			}
			object c = Holding(go, type);
			AudioSource source = c as AudioSource;
			if (source != null)
			{
				source.clip = new AudioClip(name, 1f);
			}
			if (depth > 0 && c is MonoBehaviour && type.Assembly == GameAssembly)
			{
				Fill((MonoBehaviour)c, depth - 1);
			}
			return c;
		}

		/// <summary>What a field of that type takes from the object: the object itself, its transform, or a new
		/// component of the type.</summary>
		private static object Holding(GameObject go, Type type)
		{
			if (type == typeof(GameObject))
			{
				return go;
			}
			return type == typeof(Transform) ? go.transform : go.AddComponent(type);
		}

		private GameObject[] SavedPrefabs()
		{
			System.Collections.Generic.List<GameObject> list = new System.Collections.Generic.List<GameObject> { DragonPrefab };
			foreach (FieldInfo field in typeof(PrefabManager).GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				object value = field.GetValue(ManagersObject.GetComponent<PrefabManager>());
				if (value is Component || value is GameObject)
				{
					list.Add(value is Component ? ((Component)value).gameObject : (GameObject)value);
				}
			}
			return list.ToArray();
		}

		/// <summary>Every prefab of PrefabManager not built above is a blank prefab (with the field's component).</summary>
		private static void FillPrefabs(PrefabManager prefabs)
		{
			foreach (FieldInfo field in typeof(PrefabManager).GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				if (!typeof(UnityEngine.Object).IsAssignableFrom(field.FieldType) || (UnityEngine.Object)field.GetValue(prefabs) != null)
				{
					continue;
				}
				field.SetValue(prefabs, Holding(Host.NewPrefab(field.Name), field.FieldType));
			}
		}
	}
}
