/*
 * An empty game state in which activating, deactivating and per-frame updates do nothing.
 */
using UnityEngine;

public class JeweleryGameState : GameState
{
	
	public override void OnActivate()
	{
	}
	
	public override void OnDeactivate()
	{
	}
	
	public override void OnUpdate()
	{
	}
}
