/*
 * Waits for save loading and then, unless already done, for the tutored spell to become enabled.
 * After that it waits for the next day start and shows the arrow two seconds later. While hooked,
 * casting that spell or nightfall advances it.
 */
using UnityEngine;
using System.Collections;

public class CastSpellTutorial : ArrowTutorial
{
	/// <summary>
	/// Set to true once the arrow has been shown; LoadingDone skips all setup when it is already
	/// true.
	/// </summary>
	[HideInInspector] public bool done = false;
	private Wizard.SPELLS spellToTutor = Wizard.SPELLS.MAMA_CURSOR;
	
	void Start()
	{
		SaveGameManager.instance.CallWhenDoneLoading(LoadingDone);	
	}
	
	private void LoadingDone()
	{
		if(!done) 
		{
			StartCoroutine(LoadingDoneCoroutine());			
		}
	}

	private IEnumerator LoadingDoneCoroutine()
	{
		// Waits one frame before reading the player's spell state.
		yield return 0;
		if(!Managers.Player.IsSpellEnabled(spellToTutor))
		{
			Managers.Player.SpellEnabledEvent += SpellEnabled;
		}
	}
	
	private void SpellEnabled(Wizard.SPELLS spell, bool enabled)
	{
		// Events for other spells, and events that disable a spell, are ignored.
		if(enabled && spell == spellToTutor)
		{
			Managers.Player.SpellEnabledEvent -= SpellEnabled;
			Managers.Objects.CaveGameManager.DayStarted += DayStarted;
		}
	}
	
	private void DayStarted()
	{			
		StartCoroutine(DayStartedCoroutine());
	}
	
	private IEnumerator DayStartedCoroutine()
	{
		Managers.Objects.CaveGameManager.DayStarted -= DayStarted;
		// The DayStarted handler is removed before this wait, so only the first day start after
		// enabling shows the tutorial.
		yield return new WaitForSeconds(2f);
		Show();
		done = true;
	}
	
	protected override void HookMe()
	{
		Managers.Objects.CaveGameManager.NightStarted += MoveNext;
		Managers.Objects.Wizard.AddSpellCastEventListener(spellToTutor, MoveNext);
	}
	
	protected override void UnHookMe()
	{
		Managers.Objects.CaveGameManager.NightStarted -= MoveNext;
		Managers.Objects.Wizard.RemoveSpellCastEventListener(spellToTutor, MoveNext);
	}
}
