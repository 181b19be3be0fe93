using UnityEngine;
using System.Collections.Generic;

/**
 * Abstract root of the mama cursor actions, ie actions that have to be performed.
 */ 
public abstract class AbstractMamaCursorAction : MonoBehaviour, IMamaCursorAction {
	
	// this action's cursor mover
	private MamaCursorMover cursorMover;
	public MamaCursorMover CursorMover {
		get {
			return cursorMover;
		}
		set {
			cursorMover = value;
		}
	}
	
	// the queue for this action
	private Queue<IMicroAction> actionQueue;
	
	// the current running micro action
	private IMicroAction currentMicroAction;
	
	public event ActionDoneHandler ActionDone;
	
	private void TriggerActionDone() {
		if(ActionDone != null) {
			ActionDone();
		}
	}
	
	// to be implemented by child
	public abstract bool CanBePerformed();
	
	// fills queue in children
	protected abstract void FillQueue();
	
	// to be invoked in children
	protected void AddMicroAction(IMicroAction microAction) {
		actionQueue.Enqueue(microAction);
	}
	
	// performs an action by executing all its microactions
	public void Perform() {
		// A fresh queue per Perform drops whatever a stopped run left behind. AddMicroAction only
		// works after this point, inside FillQueue.
		actionQueue = new Queue<IMicroAction>();
		FillQueue();
	
		// An empty queue raises ActionDone at once, inside Perform.
		RunNextEnqueuedAction();
	}
	
	// calls the first event in the event queue
	private void RunNextEnqueuedAction() {
		if(actionQueue.Count > 0) {
			currentMicroAction = actionQueue.Dequeue();
			// Each micro action's completion starts the next one. A micro action that never
			// signals done stalls the whole action.
			currentMicroAction.MicroActionDone += RunNextEnqueuedAction;
			currentMicroAction.Perform();
		} else {
			TriggerActionDone();
		}
	}
	
	// stops the action
	public void Stop() {
		// Halts only the running micro action. The rest of the queue stays and ActionDone is not
		// raised.
		if(currentMicroAction != null) {
			currentMicroAction.Stop();
		}
	}
	
	// updates the current action
	public void OnUpdate(float tpf) {
		if(currentMicroAction != null) {
			currentMicroAction.OnUpdate(tpf);
		}
	}
}
