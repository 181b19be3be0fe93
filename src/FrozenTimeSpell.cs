/*
 * Casts a clock-freezing spell by sending CAST_SPELL to the PlayMaker FSM on the same object and
 * then raising the cast event. The freeze and unfreeze helpers drive the GUI clock, and unfreezing
 * also raises the recharged event.
 */
using UnityEngine;

public class FrozenTimeSpell : AbstractSpell {
    public float freezeTimeLvl1 = 15;
    public float freezeTimeLvl2 = 20;
    public float freezeTimeLvl3 = 25;
    private PlayMakerFSM fsm;

    private void Start() {
        fsm = GetComponent<PlayMakerFSM>();
    }

    public override void CastSpell() {
        fsm.Fsm.Event("CAST_SPELL");
        TriggerSpellCast();
    }

    private void FreezeClock() {
        Managers.Gui.clock.FreezeClock();
    }

    private void UnfreezeClock() {
        Managers.Gui.clock.UnfreezeClock();
        TriggerSpellRecharged();
    }

    /// <summary>
    /// Writes the duration into the FSM float "freezeTime", and the highest upgrade wins: with both
    /// upgrade flags true the value is 25, not 20.
    /// </summary>
    private void GetFreezeTime() {
        HutongGames.PlayMaker.FsmFloat freezeTimeVar = fsm.FsmVariables.GetFsmFloat("freezeTime");

        if (Managers.Player.FreezeTime3Upgrade) {
            freezeTimeVar.Value = freezeTimeLvl3;
        }
        else if (Managers.Player.FreezeTime2Upgrade) {
            freezeTimeVar.Value = freezeTimeLvl2;
        }
        else {
            freezeTimeVar.Value = freezeTimeLvl1;
        }
    }
}
