// Stands in for the iTween plug-in: a tween is an iTween component on its object, driven by the engine's frames.
// It waits its delay, then moves, scales or turns the object along its ease curve, lands exactly on the target
// and sends its oncomplete message.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	/// <summary>The curves that the game names.</summary>
	public enum EaseType
	{
		linear,
		easeInQuad, easeOutQuad, easeInOutQuad,
		easeInOutCubic,
		easeOutQuart,
		easeInExpo,
		easeInSine, easeOutSine, easeInOutSine,
		easeInBack, easeOutBack, easeInOutBack
	}

	private enum Kind { Move, Scale, Rotate }

	private Kind kind;
	private Hashtable args;
	private bool isLocal;
	private bool running;
	private bool paused;
	private bool stopped;
	private float elapsed;
	private float delay;
	private float time;
	private EaseType easeType;
	private Vector3 from;
	private Vector3 to;
	private Vector3[] path;

	/// <summary>Pairs of key and value; keys are matched without regard to case ("easeType" and "easetype").</summary>
	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable(StringComparer.OrdinalIgnoreCase);
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			table[args[i]] = args[i + 1];
		}
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, Kind.Move, args); }

	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, Kind.Scale, args); }

	public static void RotateTo(GameObject target, Vector3 rotation, float time)
	{
		Launch(target, Kind.Rotate, Hash("rotation", rotation, "time", time));
	}

	/// <summary>Removes every tween of the object.</summary>
	public static void Stop(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>()) tween.Halt();
	}

	public static void Pause(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>()) tween.paused = true;
	}

	public static void Resume(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>()) tween.paused = false;
	}

	public static void PutOnPath(GameObject target, Transform[] path, float percent)
	{
		target.transform.position = PointOnPath(path, percent);
	}

	public static void PutOnPath(Transform target, Transform[] path, float percent)
	{
		target.position = PointOnPath(path, percent);
	}

	/// <summary>The point at that fraction (0..1) of a smooth curve through the path's points.</summary>
	public static Vector3 PointOnPath(Transform[] path, float percent)
	{
		Vector3[] points = new Vector3[path.Length];
		for (int i = 0; i < path.Length; i++) points[i] = path[i].position;
		return Interpolate(points, percent);
	}

	/// <summary>Draws nothing: there is no editor view.</summary>
	public static void DrawPath(Transform[] path, Color color)
	{
	}

	private static void Launch(GameObject target, Kind kind, Hashtable args)
	{
		// A new tween of a kind replaces the one of that kind still on the object.
		foreach (iTween old in target.GetComponents<iTween>())
		{
			if (old.kind == kind) old.Halt();
		}
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = args;
		tween.isLocal = args.Contains("islocal") && (bool)args["islocal"];
		tween.delay = Number(args, "delay", 0f);
		tween.easeType = args.Contains("easetype") ? (EaseType)args["easetype"] : EaseType.linear;
		tween.path = args["path"] as Vector3[];
	}

	private void Halt()
	{
		stopped = true;
		Destroy(this);
	}

	private void Update()
	{
		if (stopped || paused) return;
		if (args == null)
		{
			// A copy made by Instantiate carries no tween.
			Destroy(this);
			return;
		}
		elapsed += Time.deltaTime;
		if (elapsed < delay) return;
		if (!running) Begin();
		float percent = time > 0f ? (elapsed - delay) / time : 1f;
		if (percent < 1f)
		{
			float eased = Ease(easeType, percent);
			Apply(path != null ? Interpolate(path, eased) : from + (to - from) * eased);
			return;
		}
		Apply(path != null ? path[path.Length - 1] : to);
		Halt();
		string message = args["oncomplete"] as string;
		if (message != null)
		{
			GameObject receiver = args["oncompletetarget"] as GameObject ?? gameObject;
			receiver.SendMessage(message, args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>Takes the start from where the object is once the delay is over.</summary>
	private void Begin()
	{
		running = true;
		Transform t = transform;
		float length;
		if (kind == Kind.Move)
		{
			from = isLocal ? t.localPosition : t.position;
			to = Target("position", from);
		}
		else if (kind == Kind.Scale)
		{
			from = t.localScale;
			to = Target("scale", from);
		}
		else
		{
			from = isLocal ? t.localEulerAngles : t.eulerAngles;
			Vector3 end = Target("rotation", from);
			// Each angle turns the short way round.
			to = new Vector3(from.x + Turn(from.x, end.x), from.y + Turn(from.y, end.y), from.z + Turn(from.z, end.z));
		}
		if (path != null)
		{
			// movetopath (on unless set false) first goes from where the object is to the path's start.
			if (!args.Contains("movetopath") || (bool)args["movetopath"])
			{
				Vector3[] full = new Vector3[path.Length + 1];
				full[0] = from;
				path.CopyTo(full, 1);
				path = full;
			}
			length = 0f;
			for (int i = 1; i < path.Length; i++) length += Vector3.Distance(path[i - 1], path[i]);
		}
		else
		{
			length = Vector3.Distance(from, to);
		}
		float speed = Number(args, "speed", 0f);
		time = speed > 0f ? length / speed : Number(args, "time", 1f);
	}

	/// <summary>The whole target from the vector key (a Vector3 or a Transform), then x, y and z on their own.</summary>
	private Vector3 Target(string key, Vector3 current)
	{
		Vector3 v = current;
		object given = args[key];
		if (given is Vector3) v = (Vector3)given;
		else if (given is Transform) v = isLocal ? ((Transform)given).localPosition : ((Transform)given).position;
		v.x = Number(args, "x", v.x);
		v.y = Number(args, "y", v.y);
		v.z = Number(args, "z", v.z);
		return v;
	}

	private void Apply(Vector3 v)
	{
		Transform t = transform;
		if (kind == Kind.Scale) t.localScale = v;
		else if (kind == Kind.Move && isLocal) t.localPosition = v;
		else if (kind == Kind.Move) t.position = v;
		else if (isLocal) t.localEulerAngles = v;
		else t.eulerAngles = v;
	}

	private static float Number(Hashtable args, string key, float fallback)
	{
		return args.Contains(key) ? Convert.ToSingle(args[key]) : fallback;
	}

	/// <summary>The signed turn from one angle to another, between -180 and 180 degrees.</summary>
	private static float Turn(float a, float b)
	{
		float d = (b - a) % 360f;
		if (d > 180f) d -= 360f;
		if (d < -180f) d += 360f;
		return d;
	}

	/// <summary>A Catmull-Rom curve through the points, each span taking an equal share; ends are extended by
	/// reflection so the curve starts and ends on the first and last points.</summary>
	private static Vector3 Interpolate(Vector3[] p, float percent)
	{
		if (p.Length == 1) return p[0];
		int spans = p.Length - 1;
		float u = Mathf.Clamp01(percent) * spans;
		int i = Math.Min((int)u, spans - 1);
		float s = u - i;
		Vector3 a = i > 0 ? p[i - 1] : p[0] * 2f - p[1];
		Vector3 b = p[i];
		Vector3 c = p[i + 1];
		Vector3 d = i + 2 < p.Length ? p[i + 2] : c * 2f - b;
		return 0.5f * (b * 2f + (c - a) * s + (a * 2f - b * 5f + c * 4f - d) * (s * s) + (b * 3f - a - c * 3f + d) * (s * s * s));
	}

	/// <summary>The share (0 at the start, 1 at the end) of the way covered at time fraction t.</summary>
	private static float Ease(EaseType type, float t)
	{
		const float back = 1.70158f;
		const float backInOut = back * 1.525f;
		switch (type)
		{
			case EaseType.easeInQuad: return t * t;
			case EaseType.easeOutQuad: return t * (2f - t);
			case EaseType.easeInOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
			case EaseType.easeInOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - 4f * (1f - t) * (1f - t) * (1f - t);
			case EaseType.easeOutQuart: return 1f - (1f - t) * (1f - t) * (1f - t) * (1f - t);
			case EaseType.easeInExpo: return t <= 0f ? 0f : (float)Math.Pow(2.0, 10.0 * (t - 1f));
			case EaseType.easeInSine: return 1f - Mathf.Cos(t * Mathf.PI / 2f);
			case EaseType.easeOutSine: return Mathf.Sin(t * Mathf.PI / 2f);
			case EaseType.easeInOutSine: return (1f - Mathf.Cos(t * Mathf.PI)) / 2f;
			case EaseType.easeInBack: return t * t * ((back + 1f) * t - back);
			case EaseType.easeOutBack:
			{
				float u = t - 1f;
				return 1f + u * u * ((back + 1f) * u + back);
			}
			case EaseType.easeInOutBack:
			{
				float u = 2f * t;
				if (u < 1f) return u * u * ((backInOut + 1f) * u - backInOut) / 2f;
				u -= 2f;
				return (u * u * ((backInOut + 1f) * u + backInOut) + 2f) / 2f;
			}
			default: return t;
		}
	}
}
