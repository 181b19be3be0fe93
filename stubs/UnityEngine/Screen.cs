// Stand-in for Unity's Screen: a display whose list of resolutions the host sets; nothing is shown.
namespace UnityEngine
{
	public static class Screen
	{
		internal static Resolution[] available;
		internal static Resolution current;
		private static bool full;

		static Screen() { Reset(); }

		/// <summary>Host's part: the display as a new player finds it (one 1024x768 mode, fullscreen, system cursor).</summary>
		internal static void Reset()
		{
			available = new Resolution[] { new Resolution { width = 1024, height = 768, refreshRate = 60 } };
			current = available[0];
			full = true;
			showCursor = true;
		}

		public static Resolution[] resolutions { get { return (Resolution[])available.Clone(); } }

		public static Resolution currentResolution { get { return current; } }

		public static bool fullScreen
		{
			get { return full; }
			set { full = value; }
		}

		public static int width { get { return current.width; } }

		public static int height { get { return current.height; } }

		/// <summary>Whether the system's mouse cursor is shown (Unity 3's Screen.showCursor).</summary>
		public static bool showCursor = true;

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			current = new Resolution { width = width, height = height, refreshRate = current.refreshRate };
			full = fullscreen;
		}
	}
}
