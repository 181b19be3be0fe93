using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("BrivaVia")]
public class UIButtonAction : FsmStateAction {
    [RequiredField]
    public UIButton button;
    public FsmEvent clickEvent;
    public FsmEvent hoverEvent;
    public FsmEvent dehoverEvent;

    public POINTER_INFO.INPUT_EVENT whenClickToInvoke = POINTER_INFO.INPUT_EVENT.TAP;

    public override void OnEnter() {
        // Finish does not detach the delegate; OnExit removes it so input stops reaching this FSM
        // after the state ends.
        button.AddInputDelegate(ButtonInput);
        Finish();
    }

    public override void OnExit() {
        button.RemoveInputDelegate(ButtonInput);
    }

    void ButtonInput(ref POINTER_INFO ptr) {
        // Click is tested first, so if whenClickToInvoke is MOVE the hover branch never fires.
        if (ptr.evt == whenClickToInvoke) {
            // send click event
            Fsm.Event(clickEvent);
        }
        else if (ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE && button.controlState == UIButton.CONTROL_STATE.NORMAL) {
            // send hover event if the buttons not pressed and the cursor is over the button
            Fsm.Event(hoverEvent);
        }
        else if (ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE_OFF) {
            // send dehover event when the pointer moves away from the button
            Fsm.Event(dehoverEvent);
        }
    }

    public override void Reset() {
        button = null;
        whenClickToInvoke = POINTER_INFO.INPUT_EVENT.TAP;
    }
}
