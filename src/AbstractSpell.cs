/// <summary>
/// Base class for spells. Subclasses implement CastSpell and call the protected triggers, which
/// raise the cast or recharged event only when a listener has subscribed.
/// </summary>
public abstract class AbstractSpell : UnityEngine.MonoBehaviour {
    public abstract void CastSpell();

    public delegate void StatusHandler();

    public event StatusHandler SpellCastEvent;

    public event StatusHandler SpellRechargedEvent;


    protected void TriggerSpellCast() {
        if (SpellCastEvent != null)
            SpellCastEvent.Invoke();
    }

    protected void TriggerSpellRecharged() {
        if (SpellRechargedEvent != null)
            SpellRechargedEvent.Invoke();
    }
}
