/*
 * Runs the upgrade shop panel. For each of eight upgrade lines it shows the tier-2 buy object, the
 * tier-3 one or neither, based on what the player owns, and it swaps in a lock object for lines
 * flagged as locked. Start subscribes Refresh to every upgrade event and the essence label to
 * essence changes, then draws once. Show and Hide run the TransitionScript and tell
 * ShopStatusEvent listeners the new state. Enable and Disable flip the Disabled flag on every buy
 * button found under the tier objects, and switch the OK button's control.
 */
using UnityEngine;

[RequireComponent(typeof(TransitionScript))]
public class Shop : MonoBehaviour
{
	public delegate void ShopStatusChanged( bool shown );
	/// <summary>
	/// Raised with true from Show and false from Hide, after the transition starts.
	/// </summary>
	public event ShopStatusChanged ShopStatusEvent;
	
	/// <summary>
	/// Inspector flags that replace a line's buy objects with its lock object; only the chef,
	/// gremlin, troll and whisp lines have one.
	/// </summary>
	public bool lockGremlin = false;
	public bool lockWhisp = false;
	public bool lockTroll = false;
	public bool lockChef = false;
	
	/// <summary>
	/// Fetched in Awake so that Show and Hide can use it even when they are called before Start.
	/// </summary>
	private TransitionScript transition;
	/// <summary>
	/// OK button whose control SetEnabled switches along with the buy buttons.
	/// </summary>
	public UIButton OKButton;
	/// <summary>
	/// Label rewritten on each essence change and on every Refresh.
	/// </summary>
	public SpriteText essenceLabel;
	public GameObject chef2;
	public GameObject chef3;
	public GameObject chefLock;
	public GameObject chest2;
	public GameObject chest3;
	public GameObject food2;
	public GameObject food3;
	public GameObject gnome2;
	public GameObject gnome3;
	public GameObject gremlin2;
	public GameObject gremlin3;
	public GameObject gremlinLock;
	public GameObject troll2;
	public GameObject troll3;
	public GameObject trollLock;
	public GameObject frog2;
	public GameObject frog3;
	public GameObject whisp2;
	public GameObject whisp3;
	public GameObject whispLock;
	
	/// <summary>
	/// Buy buttons found under the tier objects the first time they are needed, then cached for
	/// SetEnabled.
	/// </summary>
	private ShopBuyButton chef2SBB;
	private ShopBuyButton chef3SBB;
	private ShopBuyButton chest2SBB;
	private ShopBuyButton chest3SBB;
	private ShopBuyButton food2SBB;
	private ShopBuyButton food3SBB;
	private ShopBuyButton gnome2SBB;
	private ShopBuyButton gnome3SBB;
	private ShopBuyButton gremlin2SBB;
	private ShopBuyButton gremlin3SBB;
	private ShopBuyButton troll2SBB;
	private ShopBuyButton troll3SBB;
	private ShopBuyButton frog2SBB;
	private ShopBuyButton frog3SBB;
	private ShopBuyButton whisp2SBB;
	private ShopBuyButton whisp3SBB;
	
	private void Awake()
	{
		transition = GetComponent<TransitionScript>();
	}
	
	
	private void Start()
	{
		// Every upgrade event maps to the same full Refresh, so buying any tier redraws all eight
		// lines.
		Managers.Player.Chef2Upgraded += Refresh;
		Managers.Player.Chef3Upgraded += Refresh;
		Managers.Player.Chest2Upgraded += Refresh;
		Managers.Player.Chest3Upgraded += Refresh;
		Managers.Player.Food2Upgraded += Refresh;
		Managers.Player.Food3Upgraded += Refresh;
		Managers.Player.Gnome2Upgraded += Refresh;
		Managers.Player.Gnome3Upgraded += Refresh;
		Managers.Player.Gremlin2Upgraded += Refresh;
		Managers.Player.Gremlin3Upgraded += Refresh;
		Managers.Player.Troll2Upgraded += Refresh;
		Managers.Player.Troll3Upgraded += Refresh;
		Managers.Player.Frog2Upgraded += Refresh;
		Managers.Player.Frog3Upgraded += Refresh;
		Managers.Player.Whisp2Upgraded += Refresh;
		Managers.Player.Whisp3Upgraded += Refresh;
		Managers.Player.EssencesChanged += RefreshEssences;
		
		// Draws the current state once, since no event has fired yet.
		Refresh();
	}
	
	
	public void Show()
	{
		transition.Show();
		
		// The null check is needed because raising an event with no subscribers would throw.
		if( ShopStatusEvent != null )
		{
			ShopStatusEvent( true );	
		}
	}
	
	
	public void Hide()
	{
		transition.Hide();
		
		if( ShopStatusEvent != null )
		{
			ShopStatusEvent( false );	
		}
	}
	
	
	/// <summary>
	/// The old value is ignored; the label shows only the new essence count.
	/// </summary>
	private void RefreshEssences( int oldValue, int newValue )
	{
		essenceLabel.Text = "" + newValue;
	}
	
	
	public void Refresh()
	{
		// Passing 0 as the old value is harmless because RefreshEssences reads only the new one.
		RefreshEssences( 0, Managers.Player.Essences );
		
		RefreshChef();
		RefreshChest();
		RefreshFood();
		RefreshGnome();
		RefreshGremlin();
		RefreshTroll();
		RefreshFrog();
		RefreshWhisp();
	}
	
	
	private void RefreshChef()
	{
		// A locked line shows only its lock object and ignores the owned tiers.
		if( lockChef )
		{
			chef2.SetActiveRecursively( false );
			chef3.SetActiveRecursively( false );
			chefLock.SetActiveRecursively( true );
			return;
		}
		
		chefLock.SetActiveRecursively( false );
		
		// If tier 3 is owned, both buy objects are hidden; if tier 2 is owned, tier 3 is offered;
		// otherwise tier 2 is offered. For example, Chef2Upgrade true and Chef3Upgrade false shows
		// chef3 and hides chef2.
		if( Managers.Player.Chef3Upgrade )
		{
			chef2.SetActiveRecursively( false );
			chef3.SetActiveRecursively( false );
		}
		else if( Managers.Player.Chef2Upgrade )
		{
			chef2.SetActiveRecursively( false );
			chef3.SetActiveRecursively( true );
		}
		else
		{
			chef2.SetActiveRecursively( true );
			chef3.SetActiveRecursively( false );
		}
	}
	
	
	private void RefreshChest()
	{
		// Chest, food, gnome and frog have no lock object and follow the tier rule alone. Tier 3
		// is checked first, so owning it hides both buy objects even when tier 2 is false.
		if( Managers.Player.Chest3Upgrade )
		{
			chest2.SetActiveRecursively( false );
			chest3.SetActiveRecursively( false );
		}
		else if( Managers.Player.Chest2Upgrade )
		{
			chest2.SetActiveRecursively( false );
			chest3.SetActiveRecursively( true );
		}
		else
		{
			chest2.SetActiveRecursively( true );
			chest3.SetActiveRecursively( false );
		}
	}
	
	
	private void RefreshFood()
	{
		// For example, with neither food upgrade owned, food2 is shown and food3 is hidden.
		if( Managers.Player.Food3Upgrade )
		{
			food2.SetActiveRecursively( false );
			food3.SetActiveRecursively( false );
		}
		else if( Managers.Player.Food2Upgrade )
		{
			food2.SetActiveRecursively( false );
			food3.SetActiveRecursively( true );
		}
		else
		{
			food2.SetActiveRecursively( true );
			food3.SetActiveRecursively( false );
		}
	}
	
	
	private void RefreshGnome()
	{
		if( Managers.Player.Gnome3Upgrade )
		{
			gnome2.SetActiveRecursively( false );
			gnome3.SetActiveRecursively( false );
		}
		else if( Managers.Player.Gnome2Upgrade )
		{
			gnome2.SetActiveRecursively( false );
			gnome3.SetActiveRecursively( true );
		}
		else
		{
			gnome2.SetActiveRecursively( true );
			gnome3.SetActiveRecursively( false );
		}
	}
	
	
	private void RefreshGremlin()
	{
		if( lockGremlin )
		{
			gremlin2.SetActiveRecursively( false );
			gremlin3.SetActiveRecursively( false );
			gremlinLock.SetActiveRecursively( true );
			return;
		}
		
		// The lock object is hidden before the tier rule runs, so clearing lockGremlin and calling
		// Refresh brings the buy objects back.
		gremlinLock.SetActiveRecursively( false );
		
		if( Managers.Player.Gremlin3Upgrade )
		{
			gremlin2.SetActiveRecursively( false );
			gremlin3.SetActiveRecursively( false );
		}
		else if( Managers.Player.Gremlin2Upgrade )
		{
			gremlin2.SetActiveRecursively( false );
			gremlin3.SetActiveRecursively( true );
		}
		else
		{
			gremlin2.SetActiveRecursively( true );
			gremlin3.SetActiveRecursively( false );
		}
	}
	
	
	private void RefreshTroll()
	{
		// The troll line follows the same lock-then-tier rule as the chef line.
		if( lockTroll )
		{
			troll2.SetActiveRecursively( false );
			troll3.SetActiveRecursively( false );
			trollLock.SetActiveRecursively( true );
			return;
		}
		
		trollLock.SetActiveRecursively( false );
		
		if( Managers.Player.Troll3Upgrade )
		{
			troll2.SetActiveRecursively( false );
			troll3.SetActiveRecursively( false );
		}
		else if( Managers.Player.Troll2Upgrade )
		{
			troll2.SetActiveRecursively( false );
			troll3.SetActiveRecursively( true );
		}
		else
		{
			troll2.SetActiveRecursively( true );
			troll3.SetActiveRecursively( false );
		}
	}
	
	
	private void RefreshFrog()
	{
		if( Managers.Player.Frog3Upgrade )
		{
			frog2.SetActiveRecursively( false );
			frog3.SetActiveRecursively( false );
		}
		else if( Managers.Player.Frog2Upgrade )
		{
			frog2.SetActiveRecursively( false );
			frog3.SetActiveRecursively( true );
		}
		else
		{
			frog2.SetActiveRecursively( true );
			frog3.SetActiveRecursively( false );
		}
	}
	
	
	private void RefreshWhisp()
	{
		// A locked whisp line never shows either tier, whatever the player owns.
		if( lockWhisp )
		{
			whisp2.SetActiveRecursively( false );
			whisp3.SetActiveRecursively( false );
			whispLock.SetActiveRecursively( true );
			return;
		}
		
		whispLock.SetActiveRecursively( false );
		
		if( Managers.Player.Whisp3Upgrade )
		{
			whisp2.SetActiveRecursively( false );
			whisp3.SetActiveRecursively( false );
		}
		else if( Managers.Player.Whisp2Upgrade )
		{
			whisp2.SetActiveRecursively( false );
			whisp3.SetActiveRecursively( true );
		}
		else
		{
			whisp2.SetActiveRecursively( true );
			whisp3.SetActiveRecursively( false );
		}
	}
	
	
	public void Enable()
	{
		SetEnabled( true );
	}
	
	
	public void Disable()
	{
		SetEnabled( false );
	}
	
	
	/// <summary>
	/// With enabled true, Disabled is cleared on each found buy button; with false it is set, and
	/// their clicks then do nothing.
	/// </summary>
	private void SetEnabled( bool enabled )
	{
		// Lookups happen here rather than in Start, and any field that is still null is searched
		// again on each call.
		FindShopBuyButtons();
		
		// A line with no ShopBuyButton found under it is skipped.
		if( chef2SBB != null )
			chef2SBB.Disabled = !enabled;
		if( chef3SBB != null )
			chef3SBB.Disabled = !enabled;
		
		if( chest2SBB != null )
			chest2SBB.Disabled = !enabled;
		if( chest3SBB != null )
			chest3SBB.Disabled = !enabled;
		
		if( food2SBB != null )
			food2SBB.Disabled = !enabled;
		if( food3SBB != null )
			food3SBB.Disabled = !enabled;
		
		if( gnome2SBB != null )
			gnome2SBB.Disabled = !enabled;
		if( gnome3SBB != null )
			gnome3SBB.Disabled = !enabled;
		
		if( gremlin2SBB != null )
			gremlin2SBB.Disabled = !enabled;
		if( gremlin3SBB != null )
			gremlin3SBB.Disabled = !enabled;
		
		if( troll2SBB != null )
			troll2SBB.Disabled = !enabled;
		if( troll3SBB != null )
			troll3SBB.Disabled = !enabled;
		
		if( frog2SBB != null )
			frog2SBB.Disabled = !enabled;
		if( frog3SBB != null )
			frog3SBB.Disabled = !enabled;
		
		if( whisp2SBB != null )
			whisp2SBB.Disabled = !enabled;
		if( whisp3SBB != null )
			whisp3SBB.Disabled = !enabled;
		
		// Disabling the shop also blocks the OK button.
		OKButton.controlIsEnabled = enabled;
	}
	
	
	private ShopBuyButton GetShopBuyButton( GameObject gameObject )
	{
		return gameObject.GetComponentInChildren<ShopBuyButton>();	
	}
	
	
	private void FindShopBuyButtons()
	{
		// Only null fields are looked up, so a button once found is kept for later calls.
		if( chef2SBB == null )
			chef2SBB = chef2.GetComponentInChildren<ShopBuyButton>();
		if( chef3SBB == null )
			chef3SBB = chef3.GetComponentInChildren<ShopBuyButton>();
		
		if( chest2SBB == null )
			chest2SBB = chest2.GetComponentInChildren<ShopBuyButton>();
		if( chest3SBB == null )
			chest3SBB = chest3.GetComponentInChildren<ShopBuyButton>();
		
		if( food2SBB == null )
			food2SBB = food2.GetComponentInChildren<ShopBuyButton>();
		if( food3SBB == null )
			food3SBB = food3.GetComponentInChildren<ShopBuyButton>();
		
		if( gnome2SBB == null )
			gnome2SBB = gnome2.GetComponentInChildren<ShopBuyButton>();
		if( gnome3SBB == null )
			gnome3SBB = gnome3.GetComponentInChildren<ShopBuyButton>();
		
		if( gremlin2SBB == null )
			gremlin2SBB = gremlin2.GetComponentInChildren<ShopBuyButton>();
		if( gremlin3SBB == null )
			gremlin3SBB = gremlin3.GetComponentInChildren<ShopBuyButton>();
		
		if( troll2SBB == null )
			troll2SBB = troll2.GetComponentInChildren<ShopBuyButton>();
		if( troll3SBB == null )
			troll3SBB = troll3.GetComponentInChildren<ShopBuyButton>();
		
		if( frog2SBB == null )
			frog2SBB = frog2.GetComponentInChildren<ShopBuyButton>();
		if( frog3SBB == null )
			frog3SBB = frog3.GetComponentInChildren<ShopBuyButton>();
		
		if( whisp2SBB == null )
			whisp2SBB = whisp2.GetComponentInChildren<ShopBuyButton>();
		if( whisp3SBB == null )
			whisp3SBB = whisp3.GetComponentInChildren<ShopBuyButton>();
	}
}
