/*
 * A sell button for one gem type: a click sells either one gem or every gem of that type from the
 * chest, adding Price per gem to the player's money. On a sale it refreshes the parent label,
 * sends the parent particle missiles and fires the optional sold trigger.
 */
using UnityEngine;

public class SellGemScript : MonoBehaviour 
{
	private GEM_TYPE gemType;
	private JeweleryGemLabel parent;
	private int price = 10;
	public SELL_BUTTON_TYPE type;
	private ManualTrigger gemSoldTrigger;
	
	
	public GEM_TYPE GemType
	{
		set
		{
			gemType = value;
		}
		get
		{
			return gemType;
		}
	}
	
	
	public JeweleryGemLabel Parent
	{
		set
		{
			parent = value;
		}
		get
		{
			return parent;
		}
	}
	
	
	public int Price
	{
		set
		{
			price = value;
		}
		get
		{
			return price;
		}
	}
	
	
	private void Start()
	{
		gemSoldTrigger = GetComponent( typeof(ManualTrigger) ) as ManualTrigger;
	}

	
	public void OnClick()
	{
		bool sold;
		if( type == SELL_BUTTON_TYPE.ONE )
		{
			sold = SellOne();	
		}
		else
		{
			sold = SellAll();
		}
		
		if( sold )
		{
			if( Parent != null )
			{
				Parent.UpdateStatus();
				
				// ONE sends one missile and ALL sends three, whatever the count sold. For example,
				// ALL with 4 gems at price 10 adds 40 money and sends 3 missiles.
				Parent.CreateSellGemParticleMissiles( type == SELL_BUTTON_TYPE.ONE ? 1 : 3 );
			}
			
			if( gemSoldTrigger != null )
			{
				gemSoldTrigger.SendTriggerOnManually();
			}
		}
	}
	
	
	private bool SellAll()
	{
		if( Managers.Objects.ChestManager.ExistsGem( GemType ) )
		{
			SellGems( Managers.Objects.ChestManager.GetNumberOfAllGemsOfType( GemType ) );
			return true;
		}
		else
		{
			return false;	
		}
	}
	
	
	private bool SellOne()
	{
		if( Managers.Objects.ChestManager.ExistsGem( GemType ) )
		{
			SellGems( 1 );
			return true;
		}
		else
		{
			return false;	
		}
	}
	
	
	private void SellGems( int count )
	{
		Managers.Player.Money += count * Price;
				
		// The cash sound is not restarted while it is still playing.
		if( !Managers.Audio.Cash.isPlaying )
			Managers.Audio.Cash.Play();
		
		Managers.Objects.ChestManager.RemoveGems( GemType, count );
	}
	
	
	public enum SELL_BUTTON_TYPE
	{
		ONE,
		ALL
	}
}
