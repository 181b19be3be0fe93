/*
 * Keeps a panel with five jewel slots that child buttons open and close through a ManualTrigger,
 * with the shown flag tracking its state. Start finds the five slot transforms under
 * @JewelPosition and points every child UIButton at Swap, so a click toggles the panel. Freeze and
 * Unfreeze switch those buttons off and on. AcquireJewel moves a jewel object into its slot.
 * ShowMagicJewelFinalSprite destroys the whole slot tree and puts the prefab sprite in its place.
 */
using UnityEngine;

public class MagicJewelScript : MonoBehaviour 
{
	/// <summary>
	/// Local position and scale that ShowMagicJewelFinalSprite gives the final sprite under this
	/// transform.
	/// </summary>
	public Vector3 magicJewelFinalSpritePosition = Vector3.zero;
	public Vector3 magicJewelFinalSpriteScale = Vector3.one;
	
	private Transform jewelPositionA;
	private Transform jewelPositionB;
	private Transform jewelPositionC;
	private Transform jewelPositionD;
	private Transform jewelPositionE;
	
	private ManualTrigger trigger;
	
	public GameObject magicJewelFinalSpritePrefab;
	
	private bool shown = false;
	
	public bool Shown
	{
		get
		{
			return shown;
		}
	}
	
	private void Start () 
	{
		jewelPositionA = transform.FindChild( "@JewelPosition/@A" );
		jewelPositionB = transform.FindChild( "@JewelPosition/@B" );
		jewelPositionC = transform.FindChild( "@JewelPosition/@C" );
		jewelPositionD = transform.FindChild( "@JewelPosition/@D" );
		jewelPositionE = transform.FindChild( "@JewelPosition/@E" );
		
		trigger = GetComponent( typeof(ManualTrigger) ) as ManualTrigger;
		
		UIButton[] buttons = GetComponentsInChildren<UIButton>();
		foreach( UIButton button in buttons )
		{
			// Each button calls Swap by name on this script, so renaming Swap breaks every button
			// click.
			button.scriptWithMethodToInvoke = this;
			button.methodToInvoke = "Swap";
		}
	}
	
	
	public void Freeze()
	{
		Freeze( true );	
	}
	
	
	public void Unfreeze()
	{
		Freeze( false );	
	}
	
	
	private void Freeze( bool freeze )
	{
		UIButton[] buttons = GetComponentsInChildren<UIButton>();
		foreach( UIButton button in buttons )
		{
			button.controlIsEnabled = !freeze;
		}
	}
	
	
	public void Show()
	{
		// The flag makes repeated Show calls send the trigger only once, and Hide mirrors this for
		// the off trigger.
		if( shown )
			return;
		
		trigger.SendTriggerOnManually();
		
		shown = true;
	}
	
	
	public void Hide()
	{
		if( !shown )
			return;
		
		trigger.SendTriggerOffManually();
		
		shown = false;
	}
	
	
	public void Swap()
	{
		if( Shown )
		{
			Hide();	
		}
		else
		{
			Show();	
		}
	}
	
	
	public enum MAGIC_JEWEL_PART
	{
		PART_A,
		PART_B,
		PART_C,
		PART_D,
		PART_E
	}
	
	
	public void AcquireJewel( GameObject jewel, MAGIC_JEWEL_PART part )
	{
		switch( part )
		{
		case MAGIC_JEWEL_PART.PART_A:
			AcquireJewel( jewel, jewelPositionA );
			break;
		case MAGIC_JEWEL_PART.PART_B:
			AcquireJewel( jewel, jewelPositionB );
			break;
		case MAGIC_JEWEL_PART.PART_C:
			AcquireJewel( jewel, jewelPositionC );
			break;
		case MAGIC_JEWEL_PART.PART_D:
			AcquireJewel( jewel, jewelPositionD );
			break;
		case MAGIC_JEWEL_PART.PART_E:
			AcquireJewel( jewel, jewelPositionE );
			break;
		}
	}
	
	
	private void AcquireJewel( GameObject jewel, Transform jewelPosition )
	{
		jewel.transform.parent = jewelPosition;
		// Zeroing the local position after reparenting puts the jewel exactly on the slot's
		// origin.
		jewel.transform.localPosition = Vector3.zero;
	}
	
	
	public Transform GetJewelPosition( MAGIC_JEWEL_PART part )
	{
		switch( part )
		{
		case MAGIC_JEWEL_PART.PART_A:
			return jewelPositionA;
		case MAGIC_JEWEL_PART.PART_B:
			return jewelPositionB;
		case MAGIC_JEWEL_PART.PART_C:
			return jewelPositionC;
		case MAGIC_JEWEL_PART.PART_D:
			return jewelPositionD;
		case MAGIC_JEWEL_PART.PART_E:
			return jewelPositionE;
		// Values outside the five named parts fall back to slot A.
		default:
			return jewelPositionA;
		}
	}
	
	
	public GameObject ShowMagicJewelFinalSprite()
	{
		// The slot tree, with every jewel parented into it, is removed before the final sprite
		// appears.
		ClearAllParts();
		
		GameObject magicJewel = (GameObject)Instantiate( magicJewelFinalSpritePrefab );
		
		magicJewel.transform.parent = transform;
		magicJewel.transform.localPosition = magicJewelFinalSpritePosition;
		magicJewel.transform.localScale = magicJewelFinalSpriteScale;
		
		return magicJewel;
	}
	
	
	private void ClearAllParts()
	{
		Destroy( transform.FindChild( "@JewelPosition" ).gameObject );
	}
}
