/*
 * Restores the child sprite text's colour to defaultColor on despawn, so a reused instance starts
 * unchanged.
 */
using UnityEngine;

public class InfoTextScript : MonoBehaviour {

	public Color defaultColor = Color.black;
	private SpriteText text;

	void Awake() {
		text = GetComponentInChildren<SpriteText>();
	}
	
	void OnDespawned() {
		text.renderer.material.color = defaultColor;
	}
	
}
