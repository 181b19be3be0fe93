/*
 * Keeps one active GameState and forwards Unity's per-frame Update to it. On Start it switches to
 * the CaveGameState found on this object or its children.
 */
using UnityEngine;

public class GameManager : MonoBehaviour 
{
	private GameState currentState;
	
	public GameState State
	{
		get 
		{ 
			return this.currentState; 
		}
	}
	
	public void SetState(System.Type newStateType)
	{
		if (this.currentState != null)
		{
			this.currentState.OnDeactivate();
		}
		
		// The lookup covers this object and its children. If nothing matches, the state becomes
		// null and Update does nothing.
		this.currentState = GetComponentInChildren(newStateType) as GameState;
		
		if (this.currentState != null)
		{
			this.currentState.OnActivate();
		}
	}
	
	void Update()
	{
		if (this.currentState != null)
		{
			this.currentState.OnUpdate();	
		}
	}

	private void Start()
	{
		SetState(typeof(CaveGameState));
	}
}
