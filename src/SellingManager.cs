/*
 * Runs a selling mode layered on edit mode. Entering saves the edit-cave population and enters
 * edit mode. Leaving edit mode by any route also ends selling through the EditModeExited
 * subscription.
 */
using UnityEngine;

public class SellingManager : MonoBehaviour {
    
    private bool selling = false;
    
    private bool reallySellShown = false;
    
    private static SellingManager instance = null;

	public static SellingManager GetInstance() {
		if (instance == null) {
			instance = FindObjectOfType(typeof (SellingManager)) as SellingManager;
			
			if (instance == null) {
				Debug.LogError("No SellingManager found!");
			}
		}
		
		return instance;
	}
    
    public bool Selling {
        get { return selling; }
    }
    
    /// <summary>
    /// A plain flag for callers; this class never reads it.
    /// </summary>
    public bool ReallySellShown {
        get { return reallySellShown; }
        set { reallySellShown = value; }
    }
    
    private void Start() {
        Managers.Objects.EditManager.EditModeExited += ExitSellingMode;
    }
    
    public void EnterSellingMode() {
        // Repeated entries are ignored, so the population snapshot is taken only once per selling
        // session.
        if(Selling) {
            return;
        }
        
        Managers.Player.SaveEditCavePopulation();
        
        selling = true;
        
        Managers.Objects.EditManager.EnterEditMode();
    }
    
    public void ExitSellingMode() {
        if(!Selling) {
            return;
        }
        
        // Selling is cleared before ExitEditMode. If that call raises EditModeExited, the
        // subscribed call back into this method returns at the guard.
        selling = false;

        Managers.Objects.EditManager.ExitEditMode();
    }
}
