// Stand-in for Unity's Time: the clock that the frame loop (Host.Step) advances.
namespace UnityEngine
{
	/// <summary>
	/// Only Advance moves this clock, so realtimeSinceStartup counts stepped time, not Unity's wall
	/// clock.
	/// </summary>
	public static class Time
	{
		private static float scale = 1f;

		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static int frameCount { get; internal set; }

		public static float timeScale
		{
			get { return scale; }
			set { scale = value < 0f ? 0f : value; }
		}

		internal static void Advance(float unscaledDelta)
		{
			deltaTime = unscaledDelta * scale;
			time += deltaTime;
			realtimeSinceStartup += unscaledDelta;
			frameCount++;
		}

		internal static void Reset()
		{
			scale = 1f;
			time = 0f;
			deltaTime = 0f;
			realtimeSinceStartup = 0f;
			frameCount = 0;
		}
	}
}
