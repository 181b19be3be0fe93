using System;
using UnityEngine;

namespace Game.Tests
{
	/// <summary>The heroes' part of a cave (Cave builds none): a spawn point whose two waypoints lead in from the right
	/// (x 14, then x 10), the thief, knight and mage prefabs (two models with the clips their animators name, a
	/// clickable view, a hit sound, drop items), the essence with its lightning bolt, the hero area (x -10..10, z -6..6),
	/// the dragon's health bar and the mage's ice bolt and cube. Build it in Cave.Load's more.</summary>
	internal class Heroes
	{
		public HeroRespawnPoint Point;
		public ThiefCoordinator Thief;
		public KnightCoordinator Knight;
		public MageCoordinator Mage;
		public HeroManager Manager;
		public GameObject Drop;
		public Cave Cave;

		/// <summary>A new game (a long day's clock), its heroes' part, and the first day started.</summary>
		public static Heroes Day(Action<Heroes> more = null)
		{
			Heroes h = null;
			Cave.NewGame(delegate(Cave c)
			{
				h = Add(c);
				c.Clock.dayTimes = new float[] { 600f };
				if (more != null)
				{
					more(h);
				}
			}).StartDay();
			return h;
		}

		/// <summary>Steps frames until the condition holds (at most that many seconds), and asserts it.</summary>
		public static void Until(Func<bool> condition, float seconds = 30f)
		{
			Xunit.Assert.True(World.RunUntil(condition, seconds));
		}

		/// <summary>The dragon of the new game's egg.</summary>
		public static DragonCoordinator Hatch()
		{
			return Cave.Hatch(Managers.Objects.DragonManager.GetAllNests()[0]).GetComponent<DragonCoordinator>();
		}

		/// <summary>Clicks on the hero (its view), as many as given.</summary>
		public static void Hit(Component hero, int clicks)
		{
			for (int i = 0; i < clicks; i++)
			{
				Host.Click(hero.transform.Find("view").gameObject);
			}
		}

		/// <summary>Clicks on the hero till it is dead (fifty clicks at most).</summary>
		public static void Kill(AbstractHeroCoordinator hero)
		{
			for (int i = 0; i < 50 && !hero.IsHeroDead(); i++)
			{
				Hit(hero, 1);
			}
		}

		/// <summary>One hero of that kind sent by the hero manager, on its mission a frame later.</summary>
		public static T Spawn<T>(T prefab) where T : AbstractHeroCoordinator
		{
			Managers.Prefabs.thiefPrefab = Managers.Prefabs.knightPrefab = Managers.Prefabs.magePrefab = Managers.Prefabs.barbarianPrefab = prefab.gameObject;
			Managers.Objects.HeroManager.SpawnHeroes(1);
			World.Run(0.1f);
			AbstractHeroCoordinator[] heroes = Managers.Objects.HeroManager.GetAllHeroes();
			return heroes.Length == 0 ? null : (T)heroes[heroes.Length - 1];
		}

		public static Heroes Add(Cave c)
		{
			Heroes h = new Heroes();
			h.Cave = c;
			Transform points = GameObject.Find("SpawnPoints").transform;
			h.Point = Cave.Child(points, "SpawnPoint").AddComponent<HeroRespawnPoint>();
			h.Point.startingWaypoints = new WayPoint[] { WayPoint(points, 14), WayPoint(points, 10) };
			h.Manager = GameObject.Find("HeroManager").GetComponent<HeroManager>();

			DisplayManager display = c.ManagersObject.GetComponent<DisplayManager>();
			display.heroArea.axisV = new Vector3(0, 0, 1);
			display.heroArea.sizeU = 20;
			display.heroArea.sizeV = 12;

			h.Drop = Host.NewPrefab("Drop");
			GameObject item = Cave.Child(h.Drop.transform, "item");
			item.AddComponent<BoxCollider>();
			item.AddComponent<HeroDropItemScript>();

			h.Thief = h.Hero<ThiefCoordinator>("Thief", "sneak", "run", "hit", "steal", "stealing", "runBag", "hitBag");
			h.Knight = h.Hero<KnightCoordinator>("Knight", "attack", "walk", "hit");
			h.Knight.gameObject.AddComponent<Animation>();
			h.Mage = h.Hero<MageCoordinator>("Mage", "cast", "walk", "hit");
			h.Mage.castIceBoltDelay = 1f;
			MageAnimator mageAnimator = h.Mage.GetComponent<MageAnimator>();
			DoubleModelController models = h.Mage.GetComponent<DoubleModelController>();
			mageAnimator.magicBall1Particles = Host.NewPrefab("MagicBall1");
			mageAnimator.magicBall2Particles = Host.NewPrefab("MagicBall2");
			mageAnimator.magicBallParentLeft = models.leftModel.transform;
			mageAnimator.magicBallParentRight = models.rightModel.transform;
			GameObject bolt = Host.NewPrefab("IceBolt");
			bolt.AddComponent<ManualTrigger>();
			HomingScript homing = bolt.AddComponent<HomingScript>();
			homing.autoDestroyAtTarget = false;
			homing.speed = 10;
			h.Mage.iceBoltPrefab = bolt;
			h.Mage.iceBoltHitParticles = Host.NewPrefab("IceBoltHit");
			h.Mage.iceCubePrefab = IceCube();

			PrefabManager prefabs = c.ManagersObject.GetComponent<PrefabManager>();
			prefabs.thiefPrefab = prefabs.knightPrefab = prefabs.magePrefab = prefabs.barbarianPrefab = h.Thief.gameObject;
			prefabs.heroEssencePrefab = Essence();
			c.DragonPrefab.GetComponent<DragonFightingScript>().healthBarPrefab = Host.NewPrefab("HealthBar");
			c.DragonPrefab.GetComponent<DragonFightingScript>().healthBarPrefab.AddComponent<DragonHealthBarScript>();
			return h;
		}

		private static WayPoint WayPoint(Transform parent, float x)
		{
			WayPoint point = Cave.Child(parent, "WayPoint" + x).AddComponent<WayPoint>();
			point.transform.position = new Vector3(x, 0, 0);
			point.radius = 0;
			return point;
		}

		/// <summary>A prefab whose view the mouse clicks (its ModelClickScript tells the prefab's scripts).</summary>
		private static GameObject Clickable(string name)
		{
			GameObject prefab = Host.NewPrefab(name);
			GameObject view = Cave.Child(prefab.transform, "view");
			view.AddComponent<BoxCollider>();
			view.AddComponent<ModelClickScript>();
			return prefab;
		}

		private T Hero<T>(string name, params string[] clips) where T : AbstractHeroCoordinator
		{
			GameObject prefab = Clickable(name);
			prefab.AddComponent<AudioSource>();
			Transform view = prefab.transform.Find("view");
			DoubleModelController models = prefab.AddComponent<DoubleModelController>();
			models.leftModel = Model(view, "left", clips);
			models.rightModel = Model(view, "right", clips);
			prefab.AddComponent<WayPointMover>();
			T hero = prefab.AddComponent<T>();
			hero.electricPrefab = Host.NewPrefab(name + "Electric");
			AudioClip[] sounds = new AudioClip[] { new AudioClip("hit", 0.2f) };
			Transform drop = Drop.transform;
			HeroKillingScript kill = prefab.GetComponent<HeroKillingScript>();
			if (kill != null)
			{
				kill.hitSounds = sounds;
				kill.dropItem1 = kill.dropItem2 = kill.dropItem3 = drop;
			}
			HeroKillingScript2 kill2 = prefab.GetComponent<HeroKillingScript2>();
			if (kill2 != null)
			{
				kill2.hitSounds = sounds;
				kill2.dropItem1 = kill2.dropItem2 = kill2.dropItem3 = kill2.dropItem4 = drop;
			}
			return hero;
		}

		internal static GameObject Model(Transform view, string name, params string[] clips)
		{
			GameObject model = Cave.Child(view, name);
			Cave.Clips(model, 1f, clips);
			Cave.Child(model.transform, "mesh").AddComponent<SkinnedMeshRenderer>();
			return model;
		}

		/// <summary>Five cube sprites, the breaking model and a clickable view.</summary>
		private static GameObject IceCube()
		{
			GameObject prefab = Clickable("IceCube");
			IceCube cube = prefab.AddComponent<IceCube>();
			cube.cubes = new PackedSprite[5];
			for (int i = 0; i < 5; i++)
			{
				cube.cubes[i] = Cave.Child(prefab.transform, "cube" + i).AddComponent<PackedSprite>();
			}
			cube.cubeModel = Cave.Child(prefab.transform, "break");
			Cave.Clips(cube.cubeModel, 1f, "break");
			cube.iceCubeParticles = Host.NewPrefab("IceParticles");
			return prefab;
		}

		/// <summary>The essence: a clickable view, and the lightning bolt it sends (its sound, its pooled bolt).</summary>
		private static Transform Essence()
		{
			GameObject prefab = Clickable("HeroEssence");
			HeroEssence essence = prefab.AddComponent<HeroEssence>();
			essence.lightningBoltPrefab = Host.NewPrefab("LightningBoltController");
			essence.lightningBoltPrefab.AddComponent<AudioSource>().clip = new AudioClip("bolt", 0.3f);
			LightningBoltController controller = essence.lightningBoltPrefab.AddComponent<LightningBoltController>();
			controller.lightningBoltPrefab = Host.NewPrefab("LightningBolt").AddComponent<LightningBolt>().transform;
			return prefab.transform;
		}
	}
}
