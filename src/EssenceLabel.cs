/*
 * Displays the player's essence count and rewrites it on each change event.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteText))]
public class EssenceLabel : MonoBehaviour {
	
	private SpriteText text;

	void Start () {
		Managers.Player.EssencesChanged += RefreshEssence;
		text = GetComponent<SpriteText>();
		text.Text = string.Empty + Managers.Player.Essences;
	}
	
	private void RefreshEssence(int oldValue, int newValue){
		text.Text = string.Empty + newValue;
	}
}
