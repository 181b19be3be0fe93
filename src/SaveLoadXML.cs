/*
 * Draws Save and Load buttons. Save records the name, instance ID and world position of every
 * active GameObject, serializes the list to XML and replaces SaveData.xml in the data folder. Load
 * reads that file back into the same list field; it neither moves nor creates any object.
 * Exceptions in either path are logged, and the busy flags are reset in finally blocks.
 */
using UnityEngine;
using System;
using System.IO; 
using System.Runtime.Serialization.Formatters; 
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;



public class SaveLoadXML : MonoBehaviour
{
	/// <summary>
	/// These rectangles are GUI pixel areas measured from the top-left and are filled in during
	/// Start.
	/// </summary>
	Rect _Save;
	Rect _Load;
	Rect _SaveMSG;
	Rect _LoadMSG;
	bool _ShouldSave;
	bool _ShouldLoad;
	bool _SwitchSave;
	bool _SwitchLoad;
	string _FileLocation;
	string _FileName;
	List<SaveStructure.GameItems> _GameItems;
	string _data = string.Empty; 
	GameObject[] bodies;
	bool isSaving = false;
	bool isLoading = false;
	

	void Awake()
	{
		_GameItems = new List<SaveStructure.GameItems>();
	}
    
	
	void Start()
	{
		// The 100x20 buttons sit at y 80 and 100, and the message areas below them at y 120 and
		// 140.
		_Save = new Rect(10, 80, 100, 20);
		_Load = new Rect(10, 100, 100, 20);
		_SaveMSG = new Rect (10, 120, 400, 40);
		_LoadMSG = new Rect(10, 140, 400, 40);
		_FileLocation = Application.dataPath + "/";
		_FileName =  "SaveData.xml";
	}
    
	
	
	void Update() 
	{
	}
    
	
	void OnGUI()
	{
		if (GUI.Button(_Load, "Load") && !isLoading)
		{
			try
			{
				isLoading = true;
				// A label drawn inside the click branch appears only during the frame of the
				// click.
				GUI.Label(_LoadMSG, "Loading from: " +_FileLocation);
				LoadXML();
				Debug.Log("Data loaded");
			} catch (Exception ex)
			{
				Debug.LogError(ex.ToString());
			} finally
			{
				isLoading = false;
			}
		}
		if (GUI.Button(_Save, "Save") && !isSaving)
            
		{
			try
			{
				isSaving = true;
				GUI.Label(_SaveMSG, "Saving to: " +_FileLocation);
				// FindObjectsOfType skips inactive objects, so those are not saved.
				bodies = FindObjectsOfType(typeof(GameObject)) as GameObject[];
				_GameItems = new List<SaveStructure.GameItems>();
                
				foreach(GameObject g in bodies)
				{
					SaveStructure.GameItems d = new SaveStructure.GameItems();
					// Instance IDs can change between sessions. For example, a cube with ID -1234
					// becomes "Cube_-1234", which only identifies it within the run that saved it.
					d.ID = g.name + "_" + g.GetInstanceID().ToString();
					d.Name = g.name;
					// These are world coordinates, not local ones.
					d.posx = g.transform.position.x;
					d.posy = g.transform.position.y;
					d.posz = g.transform.position.z;
					_GameItems.Add(d);
				}
                
				_data = SerializeObject(_GameItems);
				CreateXML();
				Debug.Log("Data Saved");
                
			} catch (Exception ex)
			{
				Debug.LogError(ex.ToString());
			} finally
			{
				isSaving = false;
			}
		}
	}
	
	string UTF8ByteArrayToString(byte[] characters) 
	{
		UTF8Encoding encoding = new UTF8Encoding();
		string constructedString = encoding.GetString(characters);
		return ( constructedString );
	}
	
	byte[] StringToUTF8ByteArray(string pXmlString)
	 { 
		UTF8Encoding encoding = new UTF8Encoding(); 
		byte[] byteArray = encoding.GetBytes(pXmlString); 
		return byteArray; 
	} 
     
    // Here we serialize the list of game items 
	string SerializeObject(object pObject) 
	{ 
        string XmlizedString = null; 
        MemoryStream memoryStream = new MemoryStream(); 
        // The serializer is bound to List<GameItems>, so pObject must be a list of that type.
        XmlSerializer xs = new XmlSerializer(typeof(List<SaveStructure.GameItems>)); 
        XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8); 
        xs.Serialize(xmlTextWriter, pObject); 
        // BaseStream is the stream the writer was created with, so its bytes hold the serialized
        // XML.
        memoryStream = (MemoryStream)xmlTextWriter.BaseStream; 
        XmlizedString = UTF8ByteArrayToString(memoryStream.ToArray()); 
        return XmlizedString; 
	} 
     
    // Here we deserialize it back into its original form 
	object DeserializeObject(string pXmlizedString) 
	{
		XmlSerializer xs = new XmlSerializer(typeof(List<SaveStructure.GameItems>)); 
		MemoryStream memoryStream = new MemoryStream(StringToUTF8ByteArray(pXmlizedString)); 
		XmlTextReader xmlTextReader = new XmlTextReader(memoryStream);
		// A null XmlResolver stops the reader from fetching external DTDs or entities while it
		// parses.
		xmlTextReader.XmlResolver = null;
		return xs.Deserialize(xmlTextReader);
	} 
     
         // Finally our save and load methods 
	void CreateXML() 
	{ 
		StreamWriter writer; 
		// _FileLocation already ends in a slash, so this path contains two slashes in a row.
		FileInfo t = new FileInfo(_FileLocation + "/" + _FileName);
		if(!t.Exists) 
		{ 
			writer = t.CreateText();
		} else 
		{
			// An existing file is deleted and created again, so its old contents are replaced
			// entirely.
			t.Delete();
			writer = t.CreateText(); 
		}
		writer.Write(_data); 
		writer.Close(); 
		Debug.Log("File written.");
	} 
	void LoadXML() 
	{ 
		// If the file is missing, this only logs a message and leaves _GameItems as it was.
		if(File.Exists(_FileLocation + "/" + _FileName)) 
		{
            StreamReader r = File.OpenText(_FileLocation + "/" + _FileName);
            string _info = r.ReadToEnd(); 
            r.Close(); 
            // This cast holds because DeserializeObject builds its serializer for the same list
            // type.
            _GameItems = (List<SaveStructure.GameItems>) DeserializeObject(_info);
            Debug.Log("File Read with item count: " + _GameItems.Count);
        } else
		{
			Debug.Log("Files does not exist: " + _FileLocation + "/" + _FileName);
		}
	}

}
