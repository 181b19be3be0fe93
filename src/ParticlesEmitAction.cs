/*
 * Sets emission on every legacy ParticleEmitter on this object and its children. Either signal can
 * be ignored, and each maps to its own emit value: defaults are on emits, off stops.
 */
using UnityEngine;

public class ParticlesEmitAction : AbstractAction {
	
	public bool useOnSignal = true;
	public bool emitOnOnSignal = true;
	public bool useOffSignal = true;
	public bool emitOnOffSignal = false;
	
	
	protected override void DoTriggerOn ()
	{
		if(useOnSignal){
			ParticlesEmit(emitOnOnSignal);
		}
	}
	protected override void DoTriggerOff ()
	{
		if(useOffSignal){
			ParticlesEmit(emitOnOffSignal);
		}
	}
	private void ParticlesEmit(bool emit)
	{
		ParticleEmitter[] particleEmitters = GetComponentsInChildren<ParticleEmitter>();
		foreach(ParticleEmitter pe in particleEmitters)
		{
			pe.emit = emit;
		}
	}
}
