/*
 * Does the same placeholder swap as PrefabSpawner, then puts text on the new instance before
 * destroying the placeholder. With localize set, key is resolved through Languages; otherwise key
 * itself is shown as literal text. A SpriteText on the instance or its children is preferred, a
 * TextMesh is the fallback, and a warning is logged if neither exists.
 */
using UnityEngine;
using System;

public class PrefabSpawnerText : MonoBehaviour {

	public GameObject prefab;
	public string key;
	public string prefabName = string.Empty;
	public bool localize = true;
	
	void Awake()
	{
		GameObject go = (GameObject)Instantiate(this.prefab, 
						this.transform.position,
						this.transform.rotation);
		
		go.transform.localScale = this.transform.lossyScale;
		go.transform.parent = this.transform.parent;
		
		
		if (!this.prefabName.Equals(string.Empty))
		{
			go.name = this.prefabName;
		}
		
		this.AssignText(go, this.key, this.localize);

		Destroy(this.gameObject);
	}
	
	void OnDrawGizmosSelected() 
	{
		Gizmos.color = Color.green;
        Vector3 direction = transform.position;
        Gizmos.DrawLine(direction, direction + transform.forward);
        Gizmos.DrawLine(direction, direction + transform.right);
		Gizmos.DrawLine(direction, direction + transform.up);
		
		Gizmos.DrawIcon(transform.position, "spawner.png");
      }
	
	/// <summary>
	/// Chooses between the localizing path and the two-argument overload that writes the string
	/// unchanged.
	/// </summary>
	private void AssignText(GameObject go, string key, bool localize)
	{
		if (localize)
		{
			this.Localize(go, key);
		}
		else
		{
			this.AssignText(go, key);
		}	
	}
	
	private void Localize(GameObject go, string key)
	{
		// When both components exist, only the SpriteText gets the text.
		SpriteText text = go.GetComponentInChildren<SpriteText>();
		if (text != null)
		{
			Languages.Instance.SimpleLocalization(text, key);
		}
		else
		{
			TextMesh mesh = go.GetComponentInChildren<TextMesh>();
			if (mesh != null)
			{
				// For a TextMesh the key is resolved in two steps, to an item and then to its
				// value, whereas a SpriteText is handed to SimpleLocalization together with the
				// key.
				mesh.text = Languages.Instance.GetLocalizedValue(Languages.Instance.GetLocalizedItem(key));
			}
			else
			{
				Debug.LogWarning("No text component to assign Text!");
			}
		}	
	}
	
	private void AssignText(GameObject go, string assignText)
	{
		SpriteText text = go.GetComponentInChildren<SpriteText>();
		if (text != null)
		{
			text.Text = assignText;
		}
		else
		{
			TextMesh mesh = go.GetComponentInChildren<TextMesh>();
			if (mesh != null)
			{
				mesh.text = assignText;
			}
			else
			{
				Debug.LogWarning("No text component to assign Text!");
			}
		}	
	}
}
