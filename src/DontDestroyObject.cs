/*
 * Keeps this object alive across scene loads from the moment it wakes.
 */
using UnityEngine;

public class DontDestroyObject : MonoBehaviour {

	void Awake () {
		DontDestroyOnLoad(this);
	}
}
