/*
 * Sets a sprite label's text and sends ON_SPAWNED to its state machine when the object is spawned.
 */
using UnityEngine;

public class GraphicalInfoText : MonoBehaviour {

	public SpriteText text;
	public PlayMakerFSM fsm;
	
	public void SetText( string text ) {
		this.text.Text = text;
	}
	
	void OnSpawned() {
		fsm.Fsm.Event("ON_SPAWNED");
	}
	
}
