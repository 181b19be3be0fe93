/*
 * Completes when its Timer expires; the timer only advances through OnUpdate.
 */
using UnityEngine;

// waits a specified amount of time
public class WaitMicroAction : AbstractMicroAction {
	
	// the timer
	private Timer timer;
	
	private WaitMicroAction() {
		// create timer
		timer = new Timer();
		timer.AutoOff = true;
		timer.TimeIsUpEvent += TriggerMicroActionDone;
		timer.Active = false;
	}
	
	public static WaitMicroAction Time(float time) {
		// The nested initializer sets Time on the constructor's timer instead of replacing it, so
		// the expiry hook stays attached.
		return new WaitMicroAction{timer = {Time = time}};
	}
	
	public override void Perform() {
		timer.Active = true;
	}

	public override void Stop() {
		timer.Active = false;
	}
	
	public override void OnUpdate(float tpf) {
		timer.Update(tpf);
	}
}
