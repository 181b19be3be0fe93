using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>Eggs and nests (NestScript, EggScript, EggClickClick, DragonManager).</summary>
	public class EggTests
	{
		private static NestScript Nest(int index = 0)
		{
			return Managers.Objects.DragonManager.GetAllNests()[index];
		}

		private static Vector3 Box(Component c)
		{
			return c.GetComponent<BoxCollider>().size;
		}

		/// <summary>Once loading is done the nest makes its egg; at night the egg is locked and the nest clickable, by day
		/// the other way round; four clicks poke the egg, the fifth hatches a dragon at the nest, registered, and the
		/// egg goes.</summary>
		[Fact]
		public void TheLoadedNestMakesItsEggWhichFiveDaytimeClicksCrackIntoARegisteredDragon()
		{
			Cave c = Cave.NewGame();
			NestScript nest = Nest();
			EggScript egg = nest.Egg;
			Assert.NotNull(egg);
			Assert.Same(nest.transform, egg.transform.parent);
			Assert.Equal(new Vector3(0.1f, 0.1f, 0.1f), Box(egg));
			Assert.NotEqual(new Vector3(0.1f, 0.1f, 0.1f), Box(nest));

			c.StartDay();
			Assert.Equal(new Vector3(1f, 1.3f, 3.5f), Box(egg));
			Assert.Equal(new Vector3(0.1f, 0.1f, 0.1f), Box(nest));
			egg.emptyProbability = 0f;
			GameObject registered = null;
			Managers.Objects.DragonManager.DragonRegistered += delegate(GameObject d) { registered = d; };
			for (int i = 0; i < 4; i++)
			{
				Host.Click(egg.gameObject);
			}
			Assert.True(egg.animation.IsPlaying("PokeEgg"));
			Assert.Null(registered);
			Host.Click(egg.gameObject);
			Assert.NotNull(registered);
			Assert.True(egg.animation.IsPlaying("hatch"));
			Assert.Same(registered, nest.Dragon);
			Assert.Same(nest.gameObject, registered.GetComponent<SleepScript>().Nest);
			Assert.Equal(nest.NestPoint.position, registered.transform.position);
			Assert.Equal(new[] { registered }, Managers.Objects.DragonManager.GetAllDragons());
			Assert.Null(nest.Egg);
			World.Run(3.1f);
			Assert.True(egg == null);
			Assert.Empty(Host.Errors);
		}

		/// <summary>An empty egg cracks into nothing and later clicks do nothing; its nest lays again the next morning,
		/// while the nest whose dragon hatched does not.</summary>
		[Fact]
		public void AnEmptyEggHatchesNothingItsNestLaysAgainNextMorningAndANestWithADragonDoesNot()
		{
			Cave c = Cave.NewGame(delegate(Cave cave)
			{
				((GameObject)Object.Instantiate(cave.NestPrefab)).transform.position = new Vector3(6, 0, -4);
			});
			c.StartDay();
			NestScript empty = Nest(0);
			EggScript egg = empty.Egg;
			egg.emptyProbability = 1f;
			for (int i = 0; i < 6; i++)
			{
				Host.Click(egg.gameObject);
			}
			Assert.Empty(Managers.Objects.DragonManager.GetAllDragons());
			Assert.Null(empty.Dragon);
			Assert.Null(empty.Egg);
			GameObject dragon = Cave.Hatch(Nest(1));
			Assert.Single(Managers.Objects.DragonManager.GetAllDragons());
			Assert.Equal(1, Managers.Objects.DragonManager.GetNumberOfDragons(CHAPTER_DRAGON_ORDER.FIRST));

			c.Game.StartNight();
			World.Run(5f);
			Assert.Null(empty.Egg);
			c.StartDay();
			Assert.NotNull(empty.Egg);
			Assert.Equal(new Vector3(1f, 1.3f, 3.5f), Box(empty.Egg));
			Assert.Null(Nest(1).Egg);
			Assert.Same(dragon, Nest(1).Dragon);
			Assert.Equal(2, Managers.Objects.DragonManager.GetNumberOfNests(CHAPTER_DRAGON_ORDER.FIRST));
			Assert.Empty(Host.Errors);
		}

		/// <summary>The egg's "click me" hint shows after its delay counted in daytime only, and hides when the egg
		/// cracks.</summary>
		[Fact]
		public void TheClickClickHintWaitsForDaytimeOnlyAndGoesWhenTheEggCracks()
		{
			Cave c = Cave.NewGame(delegate(Cave cave)
			{
				EggClickClick hint = cave.EggPrefab.AddComponent<EggClickClick>();
				hint.clickObject = new GameObject("ClickClick");
				hint.clickObject.transform.parent = cave.EggPrefab.transform;
				hint.delayBeforeClick = 5f;
			});
			EggScript egg = Nest().Egg;
			GameObject hint = egg.transform.Find("ClickClick").gameObject;
			World.Run(10f);
			Assert.False(hint.active);
			c.StartDay();
			World.Run(3.8f);
			Assert.False(hint.active);
			World.Run(0.4f);
			Assert.True(hint.active);
			Cave.Hatch(Nest());
			Assert.False(hint.active);
			Assert.Empty(Host.Errors);
		}
	}
}
