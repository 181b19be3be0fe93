// Stand-in for Unity's Random: int Range excludes its maximum, float Range and value include it. The host seeds it.
using System;

namespace UnityEngine
{
	public static class Random
	{
		private static System.Random rng = new System.Random();
		private static int currentSeed;

		/// <summary>Setting the seed restarts the sequence (the host seeds it for repeatable runs).</summary>
		public static int seed
		{
			get { return currentSeed; }
			set
			{
				currentSeed = value;
				rng = new System.Random(value);
			}
		}

		public static int Range(int min, int max)
		{
			if (min >= max) return min;
			return rng.Next(min, max);
		}

		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		/// <summary>A number from 0 to 1, both included.</summary>
		public static float value
		{
			get { return rng.Next(0, 0x1000001) / (float)0x1000000; }
		}

		public static Vector2 insideUnitCircle
		{
			get
			{
				while (true)
				{
					Vector2 v = new Vector2(value * 2f - 1f, value * 2f - 1f);
					if (v.sqrMagnitude <= 1f) return v;
				}
			}
		}

		public static Vector3 insideUnitSphere
		{
			get
			{
				while (true)
				{
					Vector3 v = new Vector3(value * 2f - 1f, value * 2f - 1f, value * 2f - 1f);
					if (v.sqrMagnitude <= 1f) return v;
				}
			}
		}
	}
}
