/*
 * Arrow tutorial that waits half a second after being hooked, then brings in the dragon panel,
 * disables the night GUI and unfreezes the buy button. It advances on the next entry into edit
 * mode.
 */
using UnityEngine;
using System.Collections;

public class BuyDragonTutorial : ArrowTutorial
{
	public UIPanelManager panelManager;
	public UIPanelBase panelWithDragon;
	public TabButton dragonBuyButton;
	
	protected override void HookMe()
	{
		StartCoroutine(HookMeCoroutine());
	}
		
	private IEnumerator HookMeCoroutine()
	{
	    yield return new WaitForSeconds(0.5f);
		panelManager.BringIn(panelWithDragon);
		Managers.Gui.DisableNightGUI();
		dragonBuyButton.Unfreeze();
		// MoveNext is the handler itself, so any entry into edit mode advances the tutorial.
		Managers.Objects.EditManager.EditModeEntered += MoveNext;
    }
	
	protected override void UnHookMe()
	{
		Managers.Objects.EditManager.EditModeEntered -= MoveNext;
		Managers.Gui.EnableNightGUI();
	}
}
