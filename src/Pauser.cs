/*
 * Holds a paused flag and fires the sibling trigger's on or off signal only when the flag really
 * changes value.
 */
using UnityEngine;

public class Pauser : MonoBehaviour {
	
	private ManualTrigger trigger;
	private bool paused = false;

	public bool Paused {
		set { 
			// Setting the same value again sends no signal.
			if (paused == value ) {
				return;
			}
			paused = value;
			if ( paused ) {
				trigger.SendTriggerOnManually();
			} else {
				trigger.SendTriggerOffManually();
			}
		}
		get { return paused; }
	}
	
	void Awake() {
		trigger = GetComponent<ManualTrigger>();
	}
	
}
