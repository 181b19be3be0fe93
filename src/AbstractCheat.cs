/*
 * Base component holding the on/off flag that every cheat's Update checks before it reads keys.
 */
using UnityEngine;

public class AbstractCheat : MonoBehaviour {
	
	private bool activated;
	
	public bool Activated {
		get {
			return activated;
		}
		set {
			activated = value;
		}
	}
}
