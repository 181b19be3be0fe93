// Stand-in for Unity's Input: a key, button or mouse press is down for the one frame in which the host pressed it.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		RightAlt = 307,
		LeftAlt = 308,
		AltGr = 313,
	}

	public static class Input
	{
		internal static readonly HashSet<string> keysDown = new HashSet<string>();
		internal static Vector3 mouse = Vector3.zero;

		/// <summary>The virtual buttons of Unity's default input settings that the game reads.</summary>
		private static readonly Dictionary<string, string> buttons = new Dictionary<string, string> { { "Cancel", "escape" } };

		internal static string KeyName(KeyCode key)
		{
			switch (key)
			{
				case KeyCode.RightAlt: return "right alt";
				case KeyCode.LeftAlt: return "left alt";
				default: return "alt gr";
			}
		}

		public static bool anyKeyDown { get { return keysDown.Count > 0; } }

		public static bool GetKeyDown(string name) { return keysDown.Contains(name.ToLowerInvariant()); }

		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(KeyName(key)); }

		public static bool GetButtonDown(string buttonName)
		{
			string key;
			if (!buttons.TryGetValue(buttonName, out key))
			{
				Debug.LogError("Input Button " + buttonName + " is not setup.");
				return false;
			}
			return keysDown.Contains(key);
		}

		public static Vector3 mousePosition { get { return mouse; } }
	}
}
