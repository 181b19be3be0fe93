using System;
using System.IO;
using UnityEngine;

namespace Game.Tests
{
	/// <summary>The engine's part that every test shares: a fresh world with its own PlayerPrefs file.</summary>
	public static class World
	{
		public static string PrefsFile { get; private set; }

		/// <summary>An empty world, its PlayerPrefs in a new file (the last test's file is removed).</summary>
		public static void Fresh()
		{
			Host.Quiet = true;
			if (PrefsFile != null)
			{
				File.Delete(PrefsFile);
			}
			PrefsFile = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N") + ".prefs");
			Host.Reset(PrefsFile);
			UnityEngine.Random.seed = 1;
		}

		/// <summary>Steps frames of 20 ms for that many seconds.</summary>
		public static void Run(float seconds)
		{
			Host.Run(seconds, 0.02f);
		}

		/// <summary>Steps frames of 20 ms until done holds (true) or maxSeconds have passed (false).</summary>
		public static bool RunUntil(Func<bool> done, float maxSeconds)
		{
			for (float t = 0f; t < maxSeconds; t += 0.02f)
			{
				if (done())
				{
					return true;
				}
				Host.Step(0.02f);
			}
			return done();
		}
	}
}
