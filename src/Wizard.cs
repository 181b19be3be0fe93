/*
 * Maps the SPELLS enum onto three inspector-assigned spell components. Through that mapping it
 * forwards casting and adds or removes listeners on each spell's cast and recharged events. A
 * scene instance is found lazily on the first GetInstance call.
 */
using UnityEngine;

public class Wizard : MonoBehaviour {

    public enum SPELLS {
        FROZEN_TIME,
        PARTY_TIME,
        MAMA_CURSOR
    }

    public AbstractSpell frozenTimeSpell;
    public AbstractSpell partyTimeSpell;
    public AbstractSpell mamaCursorSpell;

    private static Wizard instance = null;

    public static Wizard GetInstance() {
        if (instance == null) {
            instance = FindObjectOfType(typeof(Wizard)) as Wizard;

            if (instance == null) {
                Debug.LogError("No Wizard found!");
            }
        }

        return instance;
    }

    public void CastSpell(SPELLS spell) {
        // Each enum value selects one field. A value outside the three cases does nothing.
        switch(spell) {
            case SPELLS.FROZEN_TIME:
                frozenTimeSpell.CastSpell();
                break;
            case SPELLS.PARTY_TIME:
                partyTimeSpell.CastSpell();
                break;
            case SPELLS.MAMA_CURSOR:
                mamaCursorSpell.CastSpell();
                break;
        }
    }

    /// <summary>
    /// The listener is added to the selected spell's SpellCastEvent. RemoveSpellCastEventListener
    /// takes it off again with the same spell value.
    /// </summary>
    public void AddSpellCastEventListener(SPELLS spell, AbstractSpell.StatusHandler listener) {
        switch(spell) {
            case SPELLS.FROZEN_TIME:
                frozenTimeSpell.SpellCastEvent += listener;
                break;
            case SPELLS.PARTY_TIME:
                partyTimeSpell.SpellCastEvent += listener;
                break;
            case SPELLS.MAMA_CURSOR:
                mamaCursorSpell.SpellCastEvent += listener;
                break;
        }
    }

    public void RemoveSpellCastEventListener(SPELLS spell, AbstractSpell.StatusHandler listener) {
        switch (spell) {
            case SPELLS.FROZEN_TIME:
                frozenTimeSpell.SpellCastEvent -= listener;
                break;
            case SPELLS.PARTY_TIME:
                partyTimeSpell.SpellCastEvent -= listener;
                break;
            case SPELLS.MAMA_CURSOR:
                mamaCursorSpell.SpellCastEvent -= listener;
                break;
        }
    }

    /// <summary>
    /// The listener is added to the selected spell's SpellRechargedEvent. A spell value outside the
    /// three cases subscribes nothing.
    /// </summary>
    public void AddSpellRechargedEventListener(SPELLS spell, AbstractSpell.StatusHandler listener) {
        switch (spell) {
            case SPELLS.FROZEN_TIME:
                frozenTimeSpell.SpellRechargedEvent += listener;
                break;
            case SPELLS.PARTY_TIME:
                partyTimeSpell.SpellRechargedEvent += listener;
                break;
            case SPELLS.MAMA_CURSOR:
                mamaCursorSpell.SpellRechargedEvent += listener;
                break;
        }
    }
}
