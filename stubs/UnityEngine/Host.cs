// Stand-in for the Unity player itself (the host's part): it resets the world, steps frames, presses keys, moves
// and clicks the mouse, registers scenes and reports what the game asked of the player. Nothing in src/ calls it;
// the example program and the tests do.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Host
	{
		internal static readonly List<string> levelsRequested = new List<string>();
		internal static readonly List<string> urlsOpened = new List<string>();
		private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		private static readonly List<string> pendingKeys = new List<string>();
		private static readonly List<string> pendingGuiClicks = new List<string>();

		/// <summary>Whether Debug.Log and LogWarning stay silent (errors are always written).</summary>
		public static bool Quiet;

		/// <summary>Set once the game called Application.Quit; at the end of that frame every script gets
		/// OnApplicationQuit, as the player sends it before it closes.</summary>
		public static bool QuitRequested;
		private static bool quitSent;

		/// <summary>Empties the world: every object, timer and coroutine gone, time at zero, no input, no registered
		/// scene, the screen as a new player finds it, and PlayerPrefs read from the given file (a fresh, empty store
		/// when the file doesn't exist).</summary>
		public static void Reset(string playerPrefsFile)
		{
			Scene.Clear(true);
			Time.Reset();
			Input.keysDown.Clear();
			Input.mouse = Vector3.zero;
			GUI.clicked.Clear();
			pendingKeys.Clear();
			pendingGuiClicks.Clear();
			scenes.Clear();
			levelsRequested.Clear();
			urlsOpened.Clear();
			Debug.errors.Clear();
			QuitRequested = false;
			quitSent = false;
			Application.levelName = "";
			Application.pendingLevel = null;
			AudioListener.volume = 1f;
			Screen.Reset();
			PlayerPrefs.UseFile(playerPrefsFile);
		}

		/// <summary>Points Application.dataPath at another folder.</summary>
		public static string DataPath
		{
			get { return Application.data; }
			set { Application.data = value; }
		}

		public static RuntimePlatform Platform
		{
			get { return Application.currentPlatform; }
			set { Application.currentPlatform = value; }
		}

		/// <summary>The screen's list of resolutions; the current one becomes the last (largest) of them.</summary>
		public static void SetResolutions(params Resolution[] list)
		{
			Screen.available = list;
			Screen.current = list[list.Length - 1];
		}

		/// <summary>Registers the builder of a scene that Application.LoadLevel(name) creates.</summary>
		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		/// <summary>Every scene name the game asked to load, in order.</summary>
		public static IList<string> LevelsRequested { get { return levelsRequested.AsReadOnly(); } }

		public static IList<string> UrlsOpened { get { return urlsOpened.AsReadOnly(); } }

		/// <summary>Every error logged since the last Reset.</summary>
		public static IList<string> Errors { get { return Debug.errors.AsReadOnly(); } }

		/// <summary>The key (Unity's name, such as "f2", "a", "escape", "left alt") is down during the next frame.</summary>
		public static void PressKey(string name) { pendingKeys.Add(name.ToLowerInvariant()); }

		public static void PressKey(KeyCode key) { pendingKeys.Add(Input.KeyName(key)); }

		/// <summary>The GUI.Button with that text reports a click during the next frame.</summary>
		public static void ClickGuiButton(string text) { pendingGuiClicks.Add(text); }

		public static Vector3 MousePosition
		{
			get { return Input.mouse; }
			set { Input.mouse = value; }
		}

		/// <summary>The mouse messages that Unity sends to the object under the cursor.</summary>
		public static void MouseEnter(GameObject target) { Messages.Send(target, "OnMouseEnter", null); }
		public static void MouseExit(GameObject target) { Messages.Send(target, "OnMouseExit", null); }

		/// <summary>A click on the object: OnMouseDown, then OnMouseUp and OnMouseUpAsButton.</summary>
		public static void Click(GameObject target)
		{
			Messages.Send(target, "OnMouseDown", null);
			Messages.Send(target, "OnMouseUp", null);
			Messages.Send(target, "OnMouseUpAsButton", null);
		}

		/// <summary>Makes a prefab: an object that is no part of the scene (no messages, not found, never updated)
		/// until Instantiate copies it.</summary>
		public static GameObject NewPrefab(string name)
		{
			GameObject go = new GameObject(name);
			go.isPrefab = true;
			return go;
		}

		/// <summary>Builds a scene as Unity loads one: the objects that build creates are wired first; then each
		/// serialized field left null gets what Unity's serializer gives it (an empty string, array or list, a new
		/// [Serializable] object), and only then Awake and OnEnable run, object after object. Scenes registered with
		/// RegisterScene are built the same way.</summary>
		public static void LoadScene(Action build) { Scene.Load(build); }

		/// <summary>One frame of the player loop: Start where due, Update, Invoke timers, coroutines, LateUpdate, OnGUI,
		/// coroutines waiting for the end of the frame, then the destroys and the scene load of this frame.</summary>
		public static void Step(float deltaTime)
		{
			Time.Advance(deltaTime);
			foreach (string k in pendingKeys) Input.keysDown.Add(k);
			pendingKeys.Clear();
			foreach (string b in pendingGuiClicks) GUI.clicked.Add(b);
			pendingGuiClicks.Clear();

			foreach (MonoBehaviour mb in Scene.LiveBehaviours())
			{
				if (!mb.started && mb.enabled && !mb.destroyed && mb.gameObject.Live)
				{
					mb.started = true;
					Messages.Call(mb, "Start");
				}
			}
			CallEnabled("Update");
			Scene.RunInvokes();
			Scene.RunCoroutines(false);
			CallEnabled("LateUpdate");
			CallEnabled("OnGUI");
			Scene.RunCoroutines(true);
			if (QuitRequested && !quitSent)
			{
				quitSent = true;
				foreach (MonoBehaviour mb in Scene.LiveBehaviours()) Messages.Call(mb, "OnApplicationQuit");
				PlayerPrefs.Save();
			}
			Scene.RunDestroys();
			Input.keysDown.Clear();
			GUI.clicked.Clear();
			if (Application.pendingLevel != null) LoadPendingLevel();
		}

		/// <summary>Steps frames of the given length until that many seconds of real time have passed.</summary>
		public static void Run(float seconds, float deltaTime)
		{
			int frames = (int)Math.Ceiling(seconds / deltaTime - 1e-4);
			for (int i = 0; i < frames; i++) Step(deltaTime);
		}

		private static void CallEnabled(string method)
		{
			foreach (MonoBehaviour mb in Scene.LiveBehaviours())
			{
				if (mb.started && mb.enabled && !mb.destroyed && mb.gameObject.Live) Messages.Call(mb, method);
			}
		}

		private static void LoadPendingLevel()
		{
			string name = Application.pendingLevel;
			Application.pendingLevel = null;
			PlayerPrefs.Save();
			Scene.Clear(false);
			Application.levelName = name;
			Action build;
			if (scenes.TryGetValue(name, out build)) Scene.Load(build);
		}
	}
}
