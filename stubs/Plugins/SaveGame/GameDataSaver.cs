// Stands in for the save-game plug-in's GameDataSaver: it marks an object whose values a save writes. Save and Load
// write and read this object alone under "<profile>.<object name>." (the profile tier); SaveGameMaster writes every
// such object into a slot. Under a prefix, for each component that is one of the game's MonoBehaviours (not
// UnityEngine's, not this saver), in GetComponents order: "<prefix>Count" how many there are, then "<prefix><c>.f<n>"
// the n-th public field and "<prefix><c>.p<n>" the n-th read/write property (public getter, setter of any access)
// of a saved type, n counting from 0 without gaps. Saved types: int, float, bool, string, enum, Vector3, arrays of
// int, float, bool or enum (';' between values), and references to a GameObject or component: in a slot, the index
// j of the saved object that holds it, -1 for anything else (null, a prefab, an object without a saver), which a
// load leaves as it is; the profile tier writes -1.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

public class GameDataSaver : MonoBehaviour
{
	private static readonly List<GameDataSaver> savers = new List<GameDataSaver>();

	void Awake()
	{
		savers.Add(this);
	}

	void OnDestroy()
	{
		savers.Remove(this);
	}

	/// <summary>The profile tier: slot and name are taken as the plug-in takes them (the game passes 0 and ""), the
	/// keys hold only the profile and the object's name.</summary>
	public void Save(string profile, int slot, string name)
	{
		string prefix = profile + "." + gameObject.name + ".";
		DeleteValues(prefix);
		WriteValues(prefix, null);
		SaveGameMaster.AddProfileTierObject(profile, gameObject.name);
		PlayerPrefs.Save();
	}

	public void Load(string profile, int slot, string name)
	{
		ReadValues(profile + "." + gameObject.name + ".", null);
	}

	/// <summary>Every saver that has woken and is not destroyed, inactive ones too (FindObjectsOfType misses those),
	/// in the order they woke.</summary>
	internal static List<GameDataSaver> All()
	{
		savers.RemoveAll(s => s == null);
		return new List<GameDataSaver>(savers);
	}

	/// <summary>saved: the objects of the slot, by index (null for the profile tier).</summary>
	internal void WriteValues(string prefix, List<GameObject> saved)
	{
		List<MonoBehaviour> components = SavedComponents();
		PlayerPrefs.SetInt(prefix + "Count", components.Count);
		for (int c = 0; c < components.Count; c++)
		{
			MonoBehaviour component = components[c];
			List<FieldInfo> fields = Fields(component.GetType());
			for (int n = 0; n < fields.Count; n++)
			{
				Write(prefix + c + ".f" + n, fields[n].FieldType, fields[n].GetValue(component), saved);
			}
			List<PropertyInfo> properties = Properties(component.GetType());
			for (int n = 0; n < properties.Count; n++)
			{
				Write(prefix + c + ".p" + n, properties[n].PropertyType, properties[n].GetValue(component, null), saved);
			}
		}
	}

	/// <summary>loaded: the objects of the slot, by index (null for the profile tier: references are left alone).</summary>
	internal void ReadValues(string prefix, List<GameObject> loaded)
	{
		List<MonoBehaviour> components = SavedComponents();
		int count = Mathf.Min(PlayerPrefs.GetInt(prefix + "Count"), components.Count);
		for (int c = 0; c < count; c++)
		{
			MonoBehaviour component = components[c];
			List<FieldInfo> fields = Fields(component.GetType());
			for (int n = 0; n < fields.Count; n++)
			{
				string key = prefix + c + ".f" + n;
				object value;
				if (Read(key, fields[n].FieldType, loaded, out value)) fields[n].SetValue(component, value);
			}
			List<PropertyInfo> properties = Properties(component.GetType());
			for (int n = 0; n < properties.Count; n++)
			{
				string key = prefix + c + ".p" + n;
				object value;
				if (Read(key, properties[n].PropertyType, loaded, out value)) properties[n].SetValue(component, value, null);
			}
		}
	}

	/// <summary>Removes what WriteValues wrote under the prefix.</summary>
	internal static void DeleteValues(string prefix)
	{
		int count = PlayerPrefs.GetInt(prefix + "Count");
		for (int c = 0; c < count; c++)
		{
			for (int n = 0; PlayerPrefs.HasKey(prefix + c + ".f" + n); n++) PlayerPrefs.DeleteKey(prefix + c + ".f" + n);
			for (int n = 0; PlayerPrefs.HasKey(prefix + c + ".p" + n); n++) PlayerPrefs.DeleteKey(prefix + c + ".p" + n);
		}
		PlayerPrefs.DeleteKey(prefix + "Count");
	}

	private List<MonoBehaviour> SavedComponents()
	{
		List<MonoBehaviour> list = new List<MonoBehaviour>();
		foreach (MonoBehaviour component in GetComponents<MonoBehaviour>())
		{
			if (!(component is GameDataSaver) && !IsEngine(component.GetType())) list.Add(component);
		}
		return list;
	}

	private static bool IsEngine(Type type)
	{
		return type.Assembly == typeof(MonoBehaviour).Assembly;
	}

	private static bool IsSaved(Type type)
	{
		return type == typeof(int) || type == typeof(float) || type == typeof(bool) || type == typeof(string)
			|| type.IsEnum || type == typeof(Vector3) || IsReference(type) || (type.IsArray && IsNumber(type.GetElementType()));
	}

	private static bool IsNumber(Type type)
	{
		return type == typeof(int) || type == typeof(float) || type == typeof(bool) || type.IsEnum;
	}

	private static bool IsReference(Type type)
	{
		return type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
	}

	private static List<FieldInfo> Fields(Type type)
	{
		List<FieldInfo> list = new List<FieldInfo>();
		foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if (!field.IsInitOnly && IsSaved(field.FieldType) && !IsEngine(field.DeclaringType)) list.Add(field);
		}
		return list;
	}

	private static List<PropertyInfo> Properties(Type type)
	{
		List<PropertyInfo> list = new List<PropertyInfo>();
		foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
		{
			if (property.GetGetMethod() != null && property.GetSetMethod(true) != null && property.GetIndexParameters().Length == 0
				&& IsSaved(property.PropertyType) && !IsEngine(property.DeclaringType)) list.Add(property);
		}
		return list;
	}

	private static void Write(string key, Type type, object value, List<GameObject> saved)
	{
		if (IsReference(type))
		{
			GameObject target = value is Component ? ((Component)value).gameObject : value as GameObject;
			int index = -1;
			for (int j = 0; saved != null && target != null && j < saved.Count; j++)
			{
				if (ReferenceEquals(saved[j], target)) index = j;
			}
			PlayerPrefs.SetInt(key, index);
		}
		else if (type.IsArray)
		{
			List<string> parts = new List<string>();
			foreach (object element in (Array)value ?? new object[0]) parts.Add(Number(type.GetElementType(), element));
			PlayerPrefs.SetString(key, string.Join(";", parts.ToArray()));
		}
		else if (type == typeof(float)) PlayerPrefs.SetFloat(key, (float)value);
		else if (type == typeof(string)) PlayerPrefs.SetString(key, (string)value);
		else if (type == typeof(bool)) PlayerPrefs.SetInt(key, (bool)value ? 1 : 0);
		else if (type == typeof(Vector3))
		{
			Vector3 v = (Vector3)value;
			PlayerPrefs.SetString(key, FloatsText(v.x, v.y, v.z));
		}
		else PlayerPrefs.SetInt(key, Convert.ToInt32(value));
	}

	/// <summary>Whether the key holds a value to set, and the value.</summary>
	private static bool Read(string key, Type type, List<GameObject> loaded, out object value)
	{
		value = null;
		if (!PlayerPrefs.HasKey(key)) return false;
		if (IsReference(type))
		{
			int index = PlayerPrefs.GetInt(key);
			if (loaded == null || index < 0 || index >= loaded.Count || loaded[index] == null) return false;
			value = type == typeof(GameObject) ? (object)loaded[index] : loaded[index].GetComponent(type);
			return value != null;
		}
		if (type.IsArray)
		{
			string text = PlayerPrefs.GetString(key);
			string[] parts = text.Length == 0 ? new string[0] : text.Split(';');
			Array array = Array.CreateInstance(type.GetElementType(), parts.Length);
			for (int i = 0; i < parts.Length; i++) array.SetValue(Parse(type.GetElementType(), parts[i]), i);
			value = array;
		}
		else if (type == typeof(float)) value = PlayerPrefs.GetFloat(key);
		else if (type == typeof(string)) value = PlayerPrefs.GetString(key);
		else if (type == typeof(bool)) value = PlayerPrefs.GetInt(key) != 0;
		else if (type == typeof(Vector3)) value = ParseVector(PlayerPrefs.GetString(key));
		else if (type.IsEnum) value = Enum.ToObject(type, PlayerPrefs.GetInt(key));
		else value = PlayerPrefs.GetInt(key);
		return true;
	}

	private static string Number(Type type, object value)
	{
		if (type == typeof(float)) return ((float)value).ToString("R", CultureInfo.InvariantCulture);
		if (type == typeof(bool)) return (bool)value ? "1" : "0";
		return Convert.ToInt32(value).ToString(CultureInfo.InvariantCulture);
	}

	private static object Parse(Type type, string text)
	{
		if (type == typeof(float)) return float.Parse(text, CultureInfo.InvariantCulture);
		int number = int.Parse(text, CultureInfo.InvariantCulture);
		if (type == typeof(bool)) return number != 0;
		return type.IsEnum ? Enum.ToObject(type, number) : (object)number;
	}

	/// <summary>The numbers, exact, with ';' between them ("x;y;z" for a vector).</summary>
	internal static string FloatsText(params float[] values)
	{
		return string.Join(";", Array.ConvertAll(values, v => Number(typeof(float), v)));
	}

	internal static float[] ParseFloats(string text)
	{
		return Array.ConvertAll(text.Split(';'), part => (float)Parse(typeof(float), part));
	}

	internal static Vector3 ParseVector(string text)
	{
		float[] f = ParseFloats(text);
		return new Vector3(f[0], f[1], f[2]);
	}
}
