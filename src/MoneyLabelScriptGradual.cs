/*
 * Shows the player's money. After each change it waits delayToCount seconds, then the
 * SpriteTextIntChanger counts the label from the old value to the new one.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(SpriteTextIntChanger))]
public class MoneyLabelScriptGradual : MonoBehaviour 
{
	private SpriteTextIntChanger changer;
	public float delayToCount;
	
	
	private void Start()
	{
		Managers.Player.MoneyChanged += MoneyChanged;
		
		changer = gameObject.GetComponent<SpriteTextIntChanger>();
		
		gameObject.GetComponent<SpriteText>().Text = "" + Managers.Player.Money;
	}
	
	
	private void OnDestroy()
	{
		Managers.Player.MoneyChanged -= MoneyChanged;
	}
	
	
	private void MoneyChanged( int oldValue, int newValue )
	{
		// Each change starts its own coroutine, so changes that arrive during the delay each get
		// their own count.
		StartCoroutine( MoneyChangedCoroutine( oldValue, newValue ) );
	}
	
	
	private IEnumerator MoneyChangedCoroutine( int oldValue, int newValue )
	{
		yield return new WaitForSeconds( delayToCount );
		changer.GraduallyChangeValue( oldValue, newValue );
	}
}
