using UnityEngine;

/**
 * This is the root class of micro actions.
 */
public abstract class AbstractMicroAction : IMicroAction {
	
	public event MicroActionDoneHandler MicroActionDone;
	
	/// <summary>
	/// Each subclass must call this once when finished, or the action queue never advances.
	/// </summary>
	protected void TriggerMicroActionDone() {
		if(MicroActionDone != null) {
			MicroActionDone();
		}
	}
	
	// subclasses must implement this
	public abstract void Perform();
	
	public abstract void Stop();
	
	// update in case the action needs updates
	public virtual void OnUpdate(float tpf) {
	}
}
