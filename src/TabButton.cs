/*
 * A shop tab button whose lock, sold-out and price fields drive a lock image, an info button, a
 * sold-out text and a price label. The tab is clickable only while it is neither locked nor sold
 * out, and clicks are passed on through OnClickEvent. Freeze and Unfreeze turn clicks off and on
 * by shrinking the colliders to zero and restoring the sizes saved in Awake.
 */
using UnityEngine;

public class TabButton : MonoBehaviour
{
	
	// - OUTSIDE -
	
	private bool locked;
	public PackedSprite lockImage;
	public SpriteText priceText;
	public UIButton infoButton;
	public SpriteText soldOutText;
	public PackedSprite image;
	public UIButton tabButton;
	public bool infoShown;
	
	public int[] prices;
	private int priceIndex;

	public bool soldOut;
	
	private Vector3 tabButtonColliderSize;
	private Vector3 infoButtonColliderSize;
	
	/// <summary>
	/// Awake applies the serialized fields to the visuals and saves the buttons' collider sizes for
	/// Unfreeze, using their width and height with a depth of 0.1.
	/// </summary>
	void Awake()
	{
		Refresh();
		
		UIButton tabColl = tabButton.GetComponent<UIButton>();
		UIButton infoColl = infoButton.GetComponent<UIButton>();
		
		
		tabButtonColliderSize = new Vector3(tabColl.width, tabColl.height, 0.1f);
		infoButtonColliderSize = new Vector3(infoColl.width, infoColl.height, 0.1f);
	}
	
	public void Refresh()
	{
		Locked = locked;
		SoldOut = soldOut;
		// The index is clamped into the array. With 3 prices and an index of 5, prices[2] is
		// shown.
		Price = prices[Mathf.Clamp(PriceIndex, 0, prices.Length - 1)];
	}

	public bool Locked
	{
		get 
		{
			return locked;
		}
		set 
		{
			locked = value;
			lockImage.enabled = true;
			lockImage.enabled = false;
			lockImage.enabled = true;
			lockImage.enabled = locked;	
			// The info button appears only when the tab is unlocked, infoShown is set and this
			// object is active.
			bool activateInfoButton = !locked && infoShown && this.gameObject.active;
			infoButton.gameObject.SetActiveRecursively(activateInfoButton);
			// Both this setter and SoldOut recompute clickability from both flags, so the order in
			// which they are set does not matter.
			tabButton.controlIsEnabled = !locked && !soldOut;
		}
	}
	
	
	private int price = 10;
	public int Price
	{
		get { return price; }
		private set 
		{ 
			price = value; 
			priceText.Text = "" + price;
			
		}
	}
	
	public int PriceIndex
	{
		get { return priceIndex; }
		set 
		{ 
			priceIndex = value; 
		}
	}
	
	
	public bool SoldOut
	{
		get { return soldOut; }
		set 
		{ 
			soldOut = value;
			
			// The sold-out text is shown only while this object is active.
			bool shouldShowSoldOutSign = soldOut && this.gameObject.active;
			soldOutText.gameObject.SetActiveRecursively(shouldShowSoldOutSign);
			tabButton.controlIsEnabled = !soldOut & !locked;
		}
	}
	
	// - HANDLE CLICK -
	public delegate void TabButtonHandler();
	public event TabButtonHandler OnClickEvent;
	
	public void OnClick()
	{
		if (OnClickEvent != null) 
		{
			OnClickEvent();		
		}
	}
	
	// -- freeze and unfreeze animations
	public void Freeze() {
		// A zero-size collider stops mouse clicks from reaching the buttons. The info collider is
		// touched only when infoShown is set.
		this.tabButton.GetComponent<BoxCollider>().size = Vector3.zero;
		if (infoShown) {
			this.infoButton.GetComponent<BoxCollider>().size = Vector3.zero;
		}
	}
	
	public void Unfreeze() {
		this.tabButton.GetComponent<BoxCollider>().size = tabButtonColliderSize;
		if (infoShown) {
			this.infoButton.GetComponent<BoxCollider>().size = infoButtonColliderSize;
		}
	}
}
