// Stand-in for Unity's Instantiate: copies a whole hierarchy with every component. As with Unity's serialization,
// a script's public fields (and [SerializeField] ones) of serializable types are copied, deep for arrays, lists and
// [Serializable] classes; references into the copied hierarchy point at the copies; Awake then runs on the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	/// <summary>
	/// Copies the hierarchy in two passes: CopyObject first builds every object and blank component
	/// and fills the map from originals to copies, and only then are fields copied through Copy.
	/// This order lets a reference to any part of the hierarchy find its copy, even one to a
	/// sibling built later.
	/// </summary>
	internal static class Cloner
	{
		private static readonly object Skip = new object();
		private const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			// A null original logs an error and returns null in this stub, whereas Unity's
			// Instantiate throws an ArgumentException.
			if (original == null)
			{
				Debug.LogError("The thing you want to instantiate is null.");
				return null;
			}
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CopyObject(source, map);
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
				if (pair.Key is Behaviour) ((Behaviour)pair.Value).enabled = ((Behaviour)pair.Key).enabled;
			}
			copy.name = source.name + "(Clone)";
			if (position.HasValue) copy.transform.localPosition = position.Value;
			if (rotation.HasValue) copy.transform.localRotation = rotation.Value;
			Lifecycle.AwakenHierarchy(copy);
			return map[original];
		}

		private static GameObject CopyObject(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name);
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.activeSelf = source.activeSelf;
			map[source] = copy;
			Transform st = source.transform, ct = copy.transform;
			map[st] = ct;
			ct.localPosition = st.localPosition;
			ct.localRotation = st.localRotation;
			ct.localScale = st.localScale;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component cc = (Component)Activator.CreateInstance(c.GetType());
				copy.Attach(cc);
				map[c] = cc;
			}
			foreach (Transform child in st.ChildList())
			{
				GameObject childCopy = CopyObject(child.gameObject, map);
				Vector3 p = childCopy.transform.localPosition;
				Quaternion r = childCopy.transform.localRotation;
				Vector3 s = childCopy.transform.localScale;
				childCopy.transform.parent = ct;
				childCopy.transform.localPosition = p;
				childCopy.transform.localRotation = r;
				childCopy.transform.localScale = s;
			}
			return copy;
		}

		/// <summary>A component's state: an engine component's every field, a script's serialized fields.</summary>
		private static void CopyFields(object source, object target, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in DeclaredFields(source.GetType()))
			{
				bool engineType = f.DeclaringType.Assembly == typeof(Object).Assembly;
				if (!engineType && !Serialized(f)) continue;
				object value = Copy(f.GetValue(source), map, 0);
				if (value == null && !engineType) value = SerializedDefault(f.FieldType);
				if (value != Skip) f.SetValue(target, value);
			}
		}

		/// <summary>The instance fields of the type and its bases, up to (not with) the engine's own base classes.</summary>
		private static IEnumerable<FieldInfo> DeclaredFields(Type type)
		{
			for (Type t = type; t != null && t != typeof(object) && t != typeof(MonoBehaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(Fields)) yield return f;
			}
		}

		private static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			foreach (FieldInfo f in DeclaredFields(type))
			{
				if (Serialized(f)) yield return f;
			}
		}

		/// <summary>What Unity's serializer makes of a null field: an empty string, array or list, a new
		/// [Serializable] object (its own null fields made so in turn); references stay null.</summary>
		private static object SerializedDefault(Type type, int depth = 0)
		{
			if (type == typeof(string)) return "";
			if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(type);
			if (type.IsClass && type.IsSerializable && !typeof(Object).IsAssignableFrom(type) && !typeof(Delegate).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null)
			{
				object o = Activator.CreateInstance(type);
				if (depth >= 7) return o;
				foreach (FieldInfo f in SerializedFields(type))
				{
					if (f.GetValue(o) == null) f.SetValue(o, SerializedDefault(f.FieldType, depth + 1));
				}
				return o;
			}
			return null;
		}

		/// <summary>Gives the serialized null fields of the game's components in this hierarchy the values they
		/// have in an object loaded from a scene.</summary>
		internal static void ApplySerializedDefaults(GameObject go, bool children)
		{
			foreach (Component c in go.components)
			{
				if (c.GetType().Assembly == typeof(Object).Assembly) continue;
				foreach (FieldInfo f in SerializedFields(c.GetType()))
				{
					if (f.GetValue(c) == null) f.SetValue(c, SerializedDefault(f.FieldType));
				}
			}
			if (!children) return;
			foreach (Transform child in go.transform.ChildList()) ApplySerializedDefaults(child.gameObject, true);
		}

		private static bool Serialized(FieldInfo f)
		{
			if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
		}

		private static object Copy(object value, Dictionary<Object, Object> map, int depth)
		{
			if (value == null) return null;
			Object o = value as Object;
			if (o != null)
			{
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			Type type = value.GetType();
			if (type.IsPrimitive || type.IsEnum || value is string || value is decimal) return value;
			if (depth > 7) return Skip;
			if (type.IsArray)
			{
				Array src = (Array)value;
				Array dst = Array.CreateInstance(type.GetElementType(), src.Length);
				for (int i = 0; i < src.Length; i++)
				{
					object e = Copy(src.GetValue(i), map, depth + 1);
					if (e != Skip) dst.SetValue(e, i);
				}
				return dst;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList src = (IList)value;
				IList dst = (IList)Activator.CreateInstance(type);
				foreach (object item in src)
				{
					object e = Copy(item, map, depth + 1);
					dst.Add(e == Skip ? null : e);
				}
				return dst;
			}
			if (type.IsValueType && type.Assembly == typeof(Object).Assembly) return value;
			if (!type.IsSerializable || typeof(Delegate).IsAssignableFrom(type) || type.Namespace == "System.Collections" || (type.Namespace ?? "").StartsWith("System.Collections.")) return Skip;
			object copy = type.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(type) : RuntimeHelpers.GetUninitializedObject(type);
			foreach (FieldInfo f in SerializedFields(type))
			{
				object v = Copy(f.GetValue(value), map, depth + 1);
				if (v != Skip) f.SetValue(copy, v);
			}
			return copy;
		}
	}
}
