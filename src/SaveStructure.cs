/*
 * Describes one saved object as an ID, a name and a world position. XmlSerializer can handle it
 * through the public fields and the parameterless constructor, and ISerializable formatters
 * through the key/value pair below.
 */
using System;
using System.Runtime.Serialization; 
using System.Runtime.Serialization.Formatters; 
using System.Xml.Serialization; 

[Serializable]
public class SaveStructure : ISerializable
{
	[Serializable]
	public class GameItems: ISerializable
	{
		public string ID;
		public string Name;
		public float posx;
		public float posy;
		public float posz;

		public GameItems()
		{
			ID = string.Empty;
			Name = string.Empty;
			posx = 0f;
			posy = 0f;
			posz = 0f;
		}
		/// <summary>
		/// This is the serialization constructor; the keys it reads must match the names that
		/// GetObjectData writes.
		/// </summary>
		public GameItems(SerializationInfo info, StreamingContext ctxt)
		{
			ID = (string)info.GetValue("ID", typeof(string));
			Name = (string)info.GetValue("Name", typeof(string));
			posx = (float)info.GetValue("posx", typeof(float));
			posy = (float)info.GetValue("posy", typeof(float));
			posz = (float)info.GetValue("posz", typeof(float));
		}
		public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
		{
			info.AddValue("ID", ID);
			info.AddValue("Name", Name);
			info.AddValue("posx", posx);
			info.AddValue("posy", posy);
			info.AddValue("posz", posz);
		}
	}

	/// <summary>
	/// The outer class writes nothing; only GameItems carries data.
	/// </summary>
	public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
	{
	}
}
