/*
 * Shows the player's money on this object's SpriteText, setting it at Start and on each
 * MoneyChanged event.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteText))]
public class MoneyLabelScript : MonoBehaviour 
{
	private SpriteText text;
	
	
	private void Start()
	{
		Managers.Player.MoneyChanged += MoneyChanged;
		
		text = gameObject.GetComponent<SpriteText>();
		
		text.Text = "" + Managers.Player.Money;
	}
	
	
	/// <summary>
	/// Unsubscribing stops the player from calling back into a destroyed label.
	/// </summary>
	private void OnDestroy()
	{
		Managers.Player.MoneyChanged -= MoneyChanged;
	}
	
	
	private void MoneyChanged( int oldValue, int newValue )
	{
		text.Text = "" + newValue;
	}
}
