/*
 * Slides the cave's GUI buttons out of view when edit mode starts and back when it ends, swapping
 * the edit button for its close variant. It listens to the EditManager on the same object. While a
 * slide runs, the edit, sell and shop buttons and cancelling of edit and buying mode are turned
 * off. The tween's completion call turns them back on unless the GUI is frozen; in that case the
 * wanted state is remembered and applied when GuiFrozen is cleared.
 */
using UnityEngine;

[RequireComponent( typeof( EditManager ) )]
public class EditHidingPanelScript : MonoBehaviour 
{
    public GameObject tabs;
	public GameObject jeweleryButton;
    public GameObject editButton;
    public GameObject editButtonX;
    public GameObject sellButton;
    public GameObject shopButton;

    /// <summary>
    /// Resting local positions; the shift values below are added to them for the hidden state.
    /// </summary>
    private float jeweleryX = 11.1f;
    private float sellY = 1.3f;
    private float editX = -7; 
    private float shopX = -11;
    private float tabsY = 1;

    /// <summary>
    /// Example: when hidden, the shop button slides from x -11 to -16.8 and the tabs from y 1 to
    /// -5.
    /// </summary>
    private float buttonsShiftX = -5.8f;
    private float buttonsShiftY = -6;
    private float jeweleryShiftX = 5f;
    private float shiftTime = 0.25f;

    private bool guiFrozen = false;
    /// <summary>
    /// The enabled state the tweens last asked for, applied when GuiFrozen goes back to false.
    /// </summary>
    private bool unfrozenValue = true;

	// Use this for initialization
	void Start () 
    {
        GetComponent<EditManager>().EditModeEntered += Hide;
        GetComponent<EditManager>().EditModeExited += Show;
	}

    private void Hide()
    {
		iTween.MoveTo( tabs, iTween.Hash( "islocal", true, "y", tabsY + buttonsShiftY, "time", shiftTime, "easetype", iTween.EaseType.easeInSine ) );
    	iTween.MoveTo( jeweleryButton, iTween.Hash( "islocal", true, "x", jeweleryX + jeweleryShiftX, "time", shiftTime, "easetype", iTween.EaseType.easeInSine ) );
        iTween.MoveTo( sellButton, iTween.Hash( "islocal", true, "y", sellY + buttonsShiftY, "time", shiftTime, "easetype", iTween.EaseType.easeInOutSine ) );
        iTween.MoveTo( shopButton, iTween.Hash( "islocal", true, "x", shopX + buttonsShiftX, "time", shiftTime, "easetype", iTween.EaseType.easeInOutSine ) );

        editButton.SetActiveRecursively( false );
        editButtonX.SetActiveRecursively( true );
        // The close button slides to the shifted edit position, -7 + -5.8 = -12.8.
        iTween.MoveTo( editButtonX, iTween.Hash( "islocal", true, "x", editX + buttonsShiftX, "time", shiftTime, "easetype", iTween.EaseType.easeInOutSine, "oncompletetarget", this.gameObject, "oncomplete", "EnableEdits" ) );

        // The hidden edit button is moved at once by the same shift in world x, so the next Show
        // slides it back from there.
        Vector3 position = editButton.transform.position;
        editButton.transform.position = new Vector3( position.x + buttonsShiftX, position.y, position.z );

        DisableEdits();
    }

    private void Show()
    {
		iTween.MoveTo( tabs, iTween.Hash( "islocal", true, "y", tabsY, "time", shiftTime, "easetype", iTween.EaseType.easeOutSine ) );
        iTween.MoveTo( jeweleryButton, iTween.Hash( "islocal", true, "x", jeweleryX, "time", shiftTime, "easetype", iTween.EaseType.easeOutSine ) );
        iTween.MoveTo( sellButton, iTween.Hash( "islocal", true, "y", sellY, "time", shiftTime, "easetype", iTween.EaseType.easeInOutSine ) );
        iTween.MoveTo( shopButton, iTween.Hash( "islocal", true, "x", shopX, "time", shiftTime, "easetype", iTween.EaseType.easeInOutSine ) );

        editButton.SetActiveRecursively( true );
        editButtonX.SetActiveRecursively( false );
        iTween.MoveTo( editButton, iTween.Hash( "islocal", true, "x", editX, "time", shiftTime, "easetype", iTween.EaseType.easeInOutSine, "oncompletetarget", this.gameObject, "oncomplete", "EnableEdits" ) );

        Vector3 position = editButtonX.transform.position;
        // Moves the hidden close button back by 5.8 in world x at once, mirroring the edit button
        // move in Hide.
        editButtonX.transform.position = new Vector3( position.x - buttonsShiftX, position.y, position.z );

        DisableEdits();
    }

    private void DisableEdits()
    {
        unfrozenValue = false;
        EnableEdits( false );
    }

    /// <summary>
    /// Called by name at the end of each slide; while frozen it only records that the controls
    /// should come back.
    /// </summary>
    private void EnableEdits()
    {
        unfrozenValue = true;
        if( GuiFrozen )
        {
            return;
        }
        EnableEdits( true );
    }

    private void EnableEdits( bool enable )
    {
        editButton.GetComponent<UIButton>().controlIsEnabled = enable;
        editButtonX.GetComponent<UIButton>().controlIsEnabled = enable;
        sellButton.GetComponent<UIButton>().controlIsEnabled = enable;
        shopButton.GetComponent<UIButton>().controlIsEnabled = enable;
		// Also stops the Cancel key and buying-mode cancel from interrupting a slide.
		Managers.Objects.EditManager.CanCancelEditMode = enable;
		Managers.Objects.BuyingManager.CanCancelBuyingMode = enable;
    }

    public bool GuiFrozen
    {
        get { return guiFrozen; }
        // Freezing alone changes nothing; unfreezing applies unfrozenValue, e.g. true if a slide
        // finished while frozen.
        set 
        { 
            guiFrozen = value;
            if( !guiFrozen )
            {
                EnableEdits( unfrozenValue );
            }
        }
    }
}
