/*
 * PlayMaker action that sets the emit flag of every legacy ParticleEmitter under a target object,
 * and can set it back when the state is left.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("BrivaVia")]
	public class ParticlesEmit : FsmStateAction
	{
		[RequiredField]
		public FsmOwnerDefault emitter;
	    public FsmBool emit;
	    public FsmBool reverseOnExit;
		
		public override void Reset()
		{
			emitter = null;
			emit = new FsmBool() { UseVariable = false };
			reverseOnExit = new FsmBool() { UseVariable = false };
		}

		public override void OnEnter()
		{
			// The target resolves to the FSM owner or the chosen object; if none is found nothing
			// changes, but the action still finishes.
			GameObject emitterGameObject = Fsm.GetOwnerDefaultTarget(emitter);
			if (emitterGameObject != null) {
				Emit(emit.Value, emitterGameObject);
			}
			Finish();
		}
		
		public override void OnExit() {
			// IsNone guards an unset variable. The reverse uses the current value of emit, so with
			// emit true, emission turns off on exit.
			if (!reverseOnExit.IsNone && reverseOnExit.Value) {
				GameObject emitterGameObject = Fsm.GetOwnerDefaultTarget(emitter);
				if (emitterGameObject != null) {
					Emit(!emit.Value, emitterGameObject);
				}
			}
		}
		
		private void Emit(bool emit, GameObject go) {
			foreach (ParticleEmitter e in go.GetComponentsInChildren<ParticleEmitter>()) {
				e.emit = emit;
			}
		}
	}
}
