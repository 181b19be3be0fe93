/*
 * Drives a pooled confirm board for selling one item: OK sells the SellableItem, and Cancel just
 * returns the board to the Misc pool. While spawned, the board turns off the night GUI and marks
 * the selling manager as showing it. Its buttons become clickable only 0.7 seconds after spawning,
 * and despawning turns them off again.
 */
using UnityEngine;
using System.Collections;

public class ReallySellBoard : MonoBehaviour 
{
	private GameObject okButton;
	private GameObject cancelButton;
	
	private UIButton okUIButton;
	private UIButton cancelUIButton;
	
	private SpriteText priceLabel;
	
	private SellableItem sellableItem;
	public SellableItem SellableItem
	{
		get
		{
			return sellableItem;
		}
		set
		{
			sellableItem = value;
			RefreshPrice();
		}
	}
	
	private bool initialized = false;
	
	
	private void Start () 
	{
		okButton = transform.FindChild( "@OKButton" ).gameObject;
		cancelButton = transform.FindChild( "@CancelButton" ).gameObject;
		
		okButton.GetComponent<ObjectClickedScript>().ObjectClicked += Sell;
		cancelButton.GetComponent<ObjectClickedScript>().ObjectClicked += DontSell;
		
		okUIButton = okButton.GetComponent<UIButton>();
		cancelUIButton = cancelButton.GetComponent<UIButton>();
		
		okUIButton.soundOnClick = Managers.Audio.ButtonClick;
		okUIButton.soundOnOver = Managers.Audio.ButtonHover;
		
		cancelUIButton.soundOnClick = Managers.Audio.ButtonClick;
		cancelUIButton.soundOnOver = Managers.Audio.ButtonHover;
		
		priceLabel = transform.FindChild( "@priceLabel" ).GetComponent<SpriteText>();
		
		initialized = true;
	}
	
	
	private void OnSpawned()
	{
		Managers.Gui.DisableNightGUI();
		Managers.Objects.SellingManager.ReallySellShown = true;
		
		StartCoroutine( EnableButtons() );
	}
	
	
	private IEnumerator EnableButtons()
	{
		yield return new WaitForSeconds( 0.7f );
		
		okUIButton.controlIsEnabled = true;
		cancelUIButton.controlIsEnabled = true;
	}
	
	
	private void OnDespawned()
	{
		// Despawn can come before Start has filled the button fields, so this work waits until
		// initialized is set.
		if( initialized )
		{
			Managers.Gui.EnableNightGUI();
			Managers.Objects.SellingManager.ReallySellShown = false;
			
			okUIButton.controlIsEnabled = false;
			cancelUIButton.controlIsEnabled = false;
		}
	}
	
	
	/// <summary>
	/// The sale is applied before the board goes back to the pool.
	/// </summary>
	private void Sell()
	{
		SellableItem.Sell();
		
		DespawnBoard();
	}
	
	
	private void DontSell()
	{
		DespawnBoard();
	}
	
	
	private void DespawnBoard()
	{
		PoolManager.Pools["Misc"].Despawn(transform);
	}
	
	
	private void RefreshPrice()
	{
		StartCoroutine( RefreshPriceCoroutine() );
	}
	
	
	private IEnumerator RefreshPriceCoroutine()
	{
		// Waiting one frame lets a price set straight after spawning reach the label that Start
		// looks up.
		yield return 0;
		priceLabel.Text = "" + SellableItem.Price;
	}
}
