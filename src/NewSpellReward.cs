/*
 * Reward that unlocks spellToUnlock, MAMA_CURSOR by default, through either apply path; the spell
 * bar is refreshed before the board is built.
 */
using UnityEngine;

public class NewSpellReward : AbstractBoardReward {

	public Wizard.SPELLS spellToUnlock = Wizard.SPELLS.MAMA_CURSOR;

	public override GameObject GetRewardDisplay ()
	{
		Managers.Gui.RefreshSpellBar();
		return base.GetRewardDisplay();
	}

	public override void ApplyReward ()
	{
		Managers.Player.SetSpellEnabled(spellToUnlock, true);
	}
	
	public override void ApplyRewardImmediately ()
	{
		Managers.Player.SetSpellEnabled(spellToUnlock, true);
	}
}
