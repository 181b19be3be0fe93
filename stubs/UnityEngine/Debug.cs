// Stand-in for Unity's Debug and Gizmos: logs go to the console (errors to standard error, and kept for the host);
// drawing draws nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Debug
	{
		internal static readonly List<string> errors = new List<string>();

		public static void Log(object message)
		{
			if (!Host.Quiet) Console.WriteLine(message);
		}

		public static void Log(object message, Object context) { Log(message); }

		public static void LogWarning(object message)
		{
			if (!Host.Quiet) Console.WriteLine("Warning: " + message);
		}

		public static void LogWarning(object message, Object context) { LogWarning(message); }

		public static void LogError(object message)
		{
			errors.Add(Convert.ToString(message));
			Console.Error.WriteLine("Error: " + message);
		}

		public static void LogError(object message, Object context) { LogError(message); }

		public static void LogException(Exception exception)
		{
			LogError(exception.GetType().Name + ": " + exception.Message + "\n" + exception.StackTrace);
		}

		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	public static class Gizmos
	{
		public static Color color { get; set; }

		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawIcon(Vector3 center, string name) { }
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}

	/// <summary>The immediate-mode GUI: draws nothing; a button reports the click that the host made in this frame.</summary>
	public static class GUI
	{
		internal static readonly HashSet<string> clicked = new HashSet<string>();

		/// <summary>
		/// A click is matched by the button's text alone, so every button with that text reports
		/// it, wherever it is; Unity tests the mouse against the rectangle.
		/// </summary>
		public static bool Button(Rect position, string text) { return clicked.Contains(text); }

		public static void Label(Rect position, string text) { }

		/// <summary>
		/// Gives the text back unchanged, since no typing reaches it; Unity returns it with the
		/// user's edits.
		/// </summary>
		public static string TextArea(Rect position, string text) { return text; }

		public static float VerticalSlider(Rect position, float value, float topValue, float bottomValue) { return value; }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal Type m_Type0;
		internal Type m_Type1;

		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }

		public RequireComponent(Type requiredComponent, Type requiredComponent2)
		{
			m_Type0 = requiredComponent;
			m_Type1 = requiredComponent2;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }
}
