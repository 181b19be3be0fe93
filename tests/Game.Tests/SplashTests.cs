using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The splash screen (SplashLoader, SplashDisplayer) showing the pictures of Misc.xml's splashDir.</summary>
	public class SplashTests
	{
		/// <summary>Builds the splash scene (the loader and displayer on a quad, and the trigger that loads the main
		/// menu), steps until the menu is asked for, and checks how many distinct pictures the quad showed on the way
		/// and when the menu was asked for.</summary>
		private static void ShowsThenLoadsTheMenu(int pictures, float seconds)
		{
			World.Fresh();
			MeshRenderer quad = null;
			Host.LoadScene(() =>
			{
				GameObject splash = new GameObject("Splash");
				splash.AddComponent<SplashLoader>();
				SplashDisplayer displayer = splash.GetComponent<SplashDisplayer>();
				displayer.meshRenderer = quad = splash.AddComponent<MeshRenderer>();
				GameObject done = new GameObject("AllShown");
				displayer.allDisplayedTrigger = done.AddComponent<ManualTrigger>();
				done.AddComponent<LoadSceneAction>().sceneName = "MainMenu";
			});
			List<Texture> shown = new List<Texture>();
			while (Host.LevelsRequested.Count == 0 && Time.time < 30f)
			{
				Host.Step(0.02f);
				Texture t = quad.material.mainTexture;
				if (t != null && !shown.Contains(t)) shown.Add(t);
			}
			Assert.Equal(pictures, shown.Count);
			Assert.InRange(Time.time, seconds, seconds + 0.1f);
			World.Run(5f);
			Assert.Equal(new[] { "MainMenu" }, Host.LevelsRequested);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void SplashShowsEachShippedPictureForSplashTimeThenLoadsTheMenu()
		{
			ShowsThenLoadsTheMenu(2, 4f);
		}

		/// <summary>Only .png and .jpg files count, whatever the case of their extension; each is shown for Misc.xml's
		/// splashTime.</summary>
		[Fact]
		public void SplashSkipsFilesThatAreNotPicturesAndTakesExtensionsInAnyCase()
		{
			using (DataFolder data = new DataFolder())
			{
				data.SetMisc("splashTime", "1");
				foreach (string name in new[] { "a.PNG", "b.Jpg", "notes.txt", "c.gif" })
				{
					File.WriteAllBytes(Path.Combine(data.Path, "splash", name), new byte[] { 1, 2, 3 });
				}
				ShowsThenLoadsTheMenu(4, 4f);
			}
		}
	}
}
