/*
 * Contract for the states GameManager runs, with hooks for activation, deactivation and each frame
 * while the state is current.
 */
using UnityEngine;

public abstract class GameState : MonoBehaviour
{
	public abstract void OnActivate();
	
	public abstract void OnDeactivate();
	
	public abstract void OnUpdate();
}
