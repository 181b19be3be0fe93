/*
 * A buy button with a price in essences and flags naming which upgrades one purchase grants. A
 * click while not disabled either refuses, with a deny sound and a marker particle, when essences
 * fall short, or sends BUY to the FSM. It then takes the price and sets the player upgrade for
 * every flag that is on.
 */
using UnityEngine;

public class ShopBuyButton : MonoBehaviour 
{
	public PlayMakerFSM buyFsm;
	public int price = 100;
	public SpriteText priceText;
	
	/// <summary>
	/// More than one flag may be set, and each set flag grants its upgrade on the same purchase.
	/// </summary>
	public bool chef2 = false;
	public bool chef3 = false;
	public bool chest2 = false;
	public bool chest3 = false;
	public bool food2 = false;
	public bool food3 = false;
	public bool gnome2 = false;
	public bool gnome3 = false;
	public bool gremlin2 = false;
	public bool gremlin3 = false;
	public bool troll2 = false;
	public bool troll3 = false;
	public bool frog2 = false;
	public bool frog3 = false;
	public bool whisp2 = false;
	public bool whisp3 = false;
	
	/// <summary>
	/// Set by Shop.SetEnabled; while true, clicks are ignored.
	/// </summary>
	private bool disabled = false;
	
	
	public bool Disabled
	{
		get
		{
			return disabled;
		}
		set
		{
			disabled = value;
		}
	}
	
	
	private void Start()
	{
		// The label is written only once at Start, so later price changes do not reach it.
		priceText.Text = "" + price;
	}
	
	
	public void OnClick()
	{
		if( !Disabled )
			Buy();
	}
	
	
	private void Buy()
	{
		// A price equal to the essences still buys: with 100 essences and price 100 the purchase
		// goes through and leaves 0, while 99 is refused.
		if( Managers.Player.Essences < price )
		{
			Managers.Audio.Deny.Play();
			
			// The marker spawns from the Particles pool, offset by -12, 4.4, -2 from this button's
			// grandparent.
			Vector3 position = transform.parent.parent.position + new Vector3( -12.0f, 4.4f, -2 );
			
			PoolManager.Pools["Particles"].Spawn( Managers.Prefabs.GUIMarker, position, Quaternion.identity );
		}
		else
		{
			// The FSM gets BUY before the essences are taken and the upgrades are set.
			buyFsm.Fsm.Event( "BUY" );
			Managers.Player.Essences -= price;
			Managers.Audio.Cash.Play();
			
			BuyChef2();
			BuyChef3();
			BuyChest2();
			BuyChest3();
			BuyFood2();
			BuyFood3();
			BuyGnome2();
			BuyGnome3();
			BuyGremlin2();
			BuyGremlin3();
			BuyTroll2();
			BuyTroll3();
			BuyFrog2();
			BuyFrog3();
			BuyWhisp2();
			BuyWhisp3();
		}
	}
	
	
	private void BuyChef2()
	{
		if( chef2 )
			Managers.Player.Chef2Upgrade = true;
	}
	
	
	private void BuyChef3()
	{
		if( chef3 )
			Managers.Player.Chef3Upgrade = true;
	}
	
	
	private void BuyChest2()
	{
		if( chest2 )
		{
			Managers.Player.Chest2Upgrade = true;
			// Chest upgrades also refresh every chest progress display after the flag is set.
			ChestProgressScript.RefreshAllChestProgresses();
		}
	}
	
	
	private void BuyChest3()
	{
		if( chest3 )
		{
			Managers.Player.Chest3Upgrade = true;
			ChestProgressScript.RefreshAllChestProgresses();
		}
	}
	
	
	private void BuyFood2()
	{
		if( food2 )
			Managers.Player.Food2Upgrade = true;
	}
	
	
	private void BuyFood3()
	{
		if( food3 )
			Managers.Player.Food3Upgrade = true;
	}
	
	
	private void BuyGnome2()
	{
		if( gnome2 )
			Managers.Player.Gnome2Upgrade = true;
	}
	
	
	private void BuyGnome3()
	{
		if( gnome3 )
			Managers.Player.Gnome3Upgrade = true;
	}
	
	
	private void BuyGremlin2()
	{
		if( gremlin2 )
			Managers.Player.Gremlin2Upgrade = true;
	}
	
	
	private void BuyGremlin3()
	{
		if( gremlin3 )
			Managers.Player.Gremlin3Upgrade = true;
	}
	
	
	private void BuyTroll2()
	{
		if( troll2 )
			Managers.Player.Troll2Upgrade = true;
	}
	
	
	private void BuyTroll3()
	{
		if( troll3 )
			Managers.Player.Troll3Upgrade = true;
	}
	
	
	private void BuyFrog2()
	{
		if( frog2 )
			Managers.Player.Frog2Upgrade = true;
	}
	
	
	private void BuyFrog3()
	{
		if( frog3 )
			Managers.Player.Frog3Upgrade = true;
	}
	
	
	private void BuyWhisp2()
	{
		if( whisp2 )
			Managers.Player.Whisp2Upgrade = true;
	}
	
	
	private void BuyWhisp3()
	{
		if( whisp3 )
			Managers.Player.Whisp3Upgrade = true;
	}
}
