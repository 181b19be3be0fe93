/*
 * On Start, localizes the first SpriteText on this object or its children using key, with the full
 * layout changes. Failing that, it sets only the text of a TextMesh, with no layout changes.
 */
using UnityEngine;

public class LocalizedString : MonoBehaviour {
		
	public string key;
	
	private void Start() {
		SpriteText sText = GetComponentInChildren<SpriteText>();
		if (sText != null) {
			Languages.Instance.SimpleLocalization(sText, key);		
		} else {
			TextMesh tText = GetComponentInChildren<TextMesh>();
			if (tText != null) {
				tText.text =  Languages.Instance.GetLocalizedValue(Languages.Instance.GetLocalizedItem(key));
			} else {
				Debug.LogWarning("No text component to assign localized Text!");
			}
		}
	}
}
