// Stands in for the save-game plug-in's GameDataSaver: it marks an object whose values a save writes. Save and Load
// write and read this object alone under "<profile>.<object name>." (the profile tier); SaveGameMaster writes every
// such object into a slot. Under a prefix, for each component that is one of the game's MonoBehaviours (not
// UnityEngine's, not this saver), in GetComponents order: "<prefix>Count" how many there are, then "<prefix><c>.f<n>"
// the n-th public field and "<prefix><c>.p<n>" the n-th public read/write property of a simple type (int, float,
// bool, string, enum, Vector3), n counting from 0 without gaps.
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
		WriteValues(prefix);
		SaveGameMaster.AddProfileTierObject(profile, gameObject.name);
		PlayerPrefs.Save();
	}

	public void Load(string profile, int slot, string name)
	{
		ReadValues(profile + "." + gameObject.name + ".");
	}

	/// <summary>Every saver that has woken and is not destroyed, inactive ones too (FindObjectsOfType misses those),
	/// in the order they woke.</summary>
	internal static List<GameDataSaver> All()
	{
		savers.RemoveAll(s => s == null);
		return new List<GameDataSaver>(savers);
	}

	internal void WriteValues(string prefix)
	{
		List<MonoBehaviour> components = SavedComponents();
		PlayerPrefs.SetInt(prefix + "Count", components.Count);
		for (int c = 0; c < components.Count; c++)
		{
			MonoBehaviour component = components[c];
			List<FieldInfo> fields = Fields(component.GetType());
			for (int n = 0; n < fields.Count; n++)
			{
				Write(prefix + c + ".f" + n, fields[n].FieldType, fields[n].GetValue(component));
			}
			List<PropertyInfo> properties = Properties(component.GetType());
			for (int n = 0; n < properties.Count; n++)
			{
				Write(prefix + c + ".p" + n, properties[n].PropertyType, properties[n].GetValue(component, null));
			}
		}
	}

	internal void ReadValues(string prefix)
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
				if (PlayerPrefs.HasKey(key)) fields[n].SetValue(component, Read(key, fields[n].FieldType));
			}
			List<PropertyInfo> properties = Properties(component.GetType());
			for (int n = 0; n < properties.Count; n++)
			{
				string key = prefix + c + ".p" + n;
				if (PlayerPrefs.HasKey(key)) properties[n].SetValue(component, Read(key, properties[n].PropertyType), null);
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

	private static bool IsSimple(Type type)
	{
		return type == typeof(int) || type == typeof(float) || type == typeof(bool) || type == typeof(string)
			|| type.IsEnum || type == typeof(Vector3);
	}

	private static List<FieldInfo> Fields(Type type)
	{
		List<FieldInfo> list = new List<FieldInfo>();
		foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if (!field.IsInitOnly && IsSimple(field.FieldType) && !IsEngine(field.DeclaringType)) list.Add(field);
		}
		return list;
	}

	private static List<PropertyInfo> Properties(Type type)
	{
		List<PropertyInfo> list = new List<PropertyInfo>();
		foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
		{
			if (property.GetGetMethod() != null && property.GetSetMethod() != null && property.GetIndexParameters().Length == 0
				&& IsSimple(property.PropertyType) && !IsEngine(property.DeclaringType)) list.Add(property);
		}
		return list;
	}

	private static void Write(string key, Type type, object value)
	{
		if (type == typeof(float)) PlayerPrefs.SetFloat(key, (float)value);
		else if (type == typeof(string)) PlayerPrefs.SetString(key, (string)value);
		else if (type == typeof(bool)) PlayerPrefs.SetInt(key, (bool)value ? 1 : 0);
		else if (type == typeof(Vector3))
		{
			Vector3 v = (Vector3)value;
			PlayerPrefs.SetString(key, v.x.ToString("R", CultureInfo.InvariantCulture) + ";" + v.y.ToString("R", CultureInfo.InvariantCulture)
				+ ";" + v.z.ToString("R", CultureInfo.InvariantCulture));
		}
		else PlayerPrefs.SetInt(key, Convert.ToInt32(value));
	}

	private static object Read(string key, Type type)
	{
		if (type == typeof(float)) return PlayerPrefs.GetFloat(key);
		if (type == typeof(string)) return PlayerPrefs.GetString(key);
		if (type == typeof(bool)) return PlayerPrefs.GetInt(key) != 0;
		if (type == typeof(Vector3))
		{
			string[] parts = PlayerPrefs.GetString(key).Split(';');
			return new Vector3(float.Parse(parts[0], CultureInfo.InvariantCulture), float.Parse(parts[1], CultureInfo.InvariantCulture),
				float.Parse(parts[2], CultureInfo.InvariantCulture));
		}
		if (type.IsEnum) return Enum.ToObject(type, PlayerPrefs.GetInt(key));
		return PlayerPrefs.GetInt(key);
	}
}
