/*
 * Loads localization entries from Localization/Languages.xml under the data folder into a
 * LanguageDataPool during Awake, and applies them to SpriteText components. Instance uses the
 * scene object, or creates one, and keeps it across scene loads. SimpleLocalization looks up a
 * key; ApplyProperties then changes visibility, size, spacing, width, horizontal scale and
 * position, and ApplyText sets the string. A missing key leaves the layout unchanged and shows a
 * fallback message.
 */
using UnityEngine;

/// <summary>
/// Singleton Pattern!
/// </summary>
public class Languages : MonoBehaviour 
{
	
	private XMLSerializer serializer;
	private LanguageDataPool dataPool;
	
	private string filePath;
	private string fileName;
		
    // Singleton pattern
    private static Languages instance = null;
    public static Languages Instance 
	{
        get {
            if(instance == null) 
			{
                // When no object is found, a new one is built. AddComponent runs Awake
                // immediately, so the XML file is loaded before Instance returns.
                instance = FindObjectOfType(typeof(Languages)) as Languages;
                if (instance == null)
                {
					// This error is logged only in edit mode outside play. At runtime a missing
					// object is created without any message.
					if (Application.isEditor && !Application.isPlaying) {
						Debug.LogError("Could not locate a Languages object. You have to have exactly one Languages in the scene.");
					}
                    GameObject go = new GameObject();
                    go.name  = "Languages";
                    instance = go.AddComponent(typeof(Languages)) as Languages ;
                }
				// This runs for both a found and a created instance, so the chosen one outlives
				// scene changes.
				DontDestroyOnLoad(instance.gameObject);
            }
            return instance;
        }
    }
	
	private void Awake() {
		filePath = Application.dataPath + "/Localization/";
		fileName = "Languages.xml";
		
		serializer = new XMLSerializer(filePath, fileName);
		// LoadXML returns null when the file is missing; later lookups then return no item.
		dataPool = serializer.LoadXML();
			
		if (dataPool == null) {
			Debug.Log("Language file could not be found at " + filePath+fileName + "!");
		}
	}
	
	public LanguageDataPool.Item GetLocalizedItem(string key) {
		// With no data loaded, every key resolves to null.
		return dataPool != null ? dataPool.GetLocalizedItem(key) : null;
	}
	
	public string GetLocalizedValue(LanguageDataPool.Item item) {
		// This is the same fallback string that ApplyText uses, so a missing key reads the same on
		// SpriteText and TextMesh.
		return item != null ? item.value : "Localization not found.";
	}
	
	public void ApplyProperties(SpriteText text, LanguageDataPool.Item item) {
		// A null item leaves the text completely untouched.
		if (item != null) {
			//-- Visibiliy --//
			if (item.hidden) {
				// Returning early means a hidden item gets none of the size, spacing, width, scale
				// or offset changes below.
				text.GetComponent<MeshRenderer>().enabled = false;
				return;
			}

			//-- Font Size --//
			if (item.fontSize != LanguageDataPool.Item.DEFAULT_ITEM_VALUE) {
				text.SetCharacterSize(item.fontSize);
			}				
			// The global multiplier is applied after the item override, so a font size of 2 with a
			// global 1.5 gives 3. If the "_Global" item exists it must set fontSize, characterSpacing
			// and lineSpacing, or the default -999 becomes the multiplier.
			if (dataPool.GlobalSetup != null) text.SetCharacterSize(text.characterSize*dataPool.GlobalSetup.fontSize);
			
			//-- Character Spacing --//
			if (item.characterSpacing != LanguageDataPool.Item.DEFAULT_ITEM_VALUE) {
				text.CharacterSpacing = item.characterSpacing;
			}				
			// Each call multiplies again, so applying properties twice to one text, with a global
			// factor of 1.5 and no item spacing, scales the spacing by 2.25.
			if (dataPool.GlobalSetup != null) text.CharacterSpacing = text.CharacterSpacing*dataPool.GlobalSetup.characterSpacing;
			
			//-- Line spacing --//
			if (item.lineSpacing != LanguageDataPool.Item.DEFAULT_ITEM_VALUE) {
				text.SetLineSpacing(item.lineSpacing);
			}				
			if (dataPool.GlobalSetup != null) text.SetLineSpacing(text.lineSpacing*dataPool.GlobalSetup.lineSpacing);			
			
			if (item.maxWidth != LanguageDataPool.Item.DEFAULT_ITEM_VALUE) {
				text.maxWidth = item.maxWidth;
			}
			
			if (item.xScale != LanguageDataPool.Item.DEFAULT_ITEM_VALUE) {
				Vector3 scale = text.transform.localScale;
				// The scale is multiplied, not set, so two calls with an xScale of 0.8 leave the
				// text at 0.64 of its original width.
				scale.x = scale.x * item.xScale;
				text.transform.localScale = scale;
			}

			//-- Position Offset --//
			Vector3 pos = text.transform.localPosition;
			pos.x = pos.x + item.xOffset;
			pos.y = pos.y + item.yOffset;
			pos.z = pos.z + item.zOffset;
			text.transform.localPosition = pos;
		}
	}
	
	public void ApplyText(SpriteText text, LanguageDataPool.Item item) {
		if (item != null) {
			text.Text = item.value;
		} else {
			text.Text = "Localization not found.";
		}
	}
	
	/// <summary>
	/// Properties are applied before the text. ApplyText still runs when the item is null, so a
	/// missing key shows the fallback message.
	/// </summary>
	public void SimpleLocalization(SpriteText text, string key) {
		LanguageDataPool.Item item = GetLocalizedItem( key );
		ApplyProperties(text, item);
		ApplyText(text, item);
	}
}
