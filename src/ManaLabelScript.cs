/*
 * Keeps a SpriteText showing the player's mana, setting it at Start and rewriting it on each
 * ManaChanged event.
 */
using UnityEngine;

public class ManaLabelScript : MonoBehaviour 
{
	private SpriteText text;
	
	
	private void Start () 
	{
		Managers.Player.ManaChanged += RefreshMana;
		
		text = GetComponent<SpriteText>();
		text.Text = "" + Managers.Player.Mana;
	}
	
	
	private void RefreshMana( int oldValue, int newValue )
	{
		text.Text = "" + newValue;
	}
}
