// Stand-in for Unity's Application: the data folder, the platform, scene loading, URLs and quitting. Loading a scene
// and quitting are carried out by the frame loop (Host).
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		WindowsPlayer = 2,
		LinuxPlayer = 13,
	}

	public static class Application
	{
		internal static string data = Path.Combine(System.AppContext.BaseDirectory, "Data");
		internal static RuntimePlatform currentPlatform = System.OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : RuntimePlatform.LinuxPlayer;
		internal static string levelName = "";
		internal static string pendingLevel;

		/// <summary>The Data/ folder shipped with the project, beside the program unless the host points it elsewhere.</summary>
		public static string dataPath { get { return data; } }

		public static bool isEditor { get { return false; } }

		public static bool isPlaying { get { return true; } }

		public static RuntimePlatform platform { get { return currentPlatform; } }

		public static string loadedLevelName { get { return levelName; } }

		/// <summary>At the end of the frame every object not kept by DontDestroyOnLoad is destroyed and the scene that
		/// the host registered under that name is built.</summary>
		public static void LoadLevel(string name)
		{
			pendingLevel = name;
			Host.levelsRequested.Add(name);
		}

		/// <summary>Recorded for the host; no browser is opened.</summary>
		public static void OpenURL(string url)
		{
			Host.urlsOpened.Add(url);
		}

		public static void Quit()
		{
			Host.QuitRequested = true;
		}
	}
}
