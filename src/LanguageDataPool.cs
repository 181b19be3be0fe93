/*
 * Holds a flat array of key/value text entries read from XML, each with optional layout overrides,
 * and finds entries by key with a linear scan. A missing key yields null. The "_Global" entry is
 * cached once it is found; if it is absent, every access scans again.
 */
using System;

using System.Runtime.Serialization;

[Serializable()]
public class LanguageDataPool : ISerializable {
	
	[Serializable()]
	public class Item : ISerializable {
		
		// Dummy values
		public static float DEFAULT_ITEM_VALUE = -999f;
		
		public string key = "key";
		public string value = "value";
				
		/// <summary>
		/// These offsets default to zero rather than to the marker, so Languages always adds them
		/// to the position.
		/// </summary>
		public float xOffset;
		public float yOffset;
		public float zOffset;
						
		// If this item has to be hidden and thus doesn't need to be shown.
		public bool hidden;
				
		// Apply different values to an item.
		public float fontSize = DEFAULT_ITEM_VALUE;
		public float characterSpacing = DEFAULT_ITEM_VALUE;
		public float lineSpacing = DEFAULT_ITEM_VALUE;

	  	public float maxWidth = DEFAULT_ITEM_VALUE;		
		public float xScale = DEFAULT_ITEM_VALUE;
		
		public Item() {
			
		}
		
		public Item(string key, string value) {
			this.key = key;
			this.value = value;
		}
		
		/// <summary>
		/// This method writes no fields. XML files go through XmlSerializer, which reads and writes
		/// the public fields instead.
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext ctxt) {
			
		}
	}
	
	private LanguageDataPool.Item globalSetup;
	
	public LanguageDataPool.Item[] items = new LanguageDataPool.Item[0];
	
	public LanguageDataPool() {
		
	}
	
	public void GetObjectData(SerializationInfo info, StreamingContext ctxt) {
		
	}
	
	public LanguageDataPool.Item GlobalSetup {
		get {
			if (globalSetup == null) {
				globalSetup = GetLocalizedItem("_Global");
			}
			return globalSetup;
		}
	}
	
	public LanguageDataPool.Item GetLocalizedItem(string key) {
		foreach(LanguageDataPool.Item item in items) {
			// string.Equals is ordinal and case-sensitive, so "Title" does not match "title". An
			// item whose key is null throws here.
			if (item.key.Equals(key)) {
				return item;
			}
		}
		return null;
	}
	
	public int GetWordCount() {
		int counter = 0;
		foreach(LanguageDataPool.Item item in items) {
			counter += CountWords(item.value);
		}
		return counter;
	}
	
	private int CountWords(string value) {
		// This splits only on single spaces, so an empty value counts as 1 word and "a  b" (two
		// spaces) counts as 3.
		string[] words = value.Split(new char[]{' '});
		return words.Length;
	}	
}
