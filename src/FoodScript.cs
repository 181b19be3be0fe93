/*
 * Food item that remembers its model and shadow start positions, carries a claim flag FoodManager
 * uses to spread dragons, and returns itself to the pool when the floor is swept.
 */
using UnityEngine;

public class FoodScript : MonoBehaviour
{
	public Transform model;
	public Transform shadow;
	
	private Vector3 modelInitPosition;
	private Vector3 shadowInitPosition;
	
	private bool chosenByDragon;
	public float nutritiousness = 1;
	
	
	// INIT
	
	void Start()
	{
		chosenByDragon = false;
		
		modelInitPosition = model.localPosition;
		shadowInitPosition = shadow.localPosition;
	}
	
	// Getters, Setters
	
	public bool IsChosenByAnyDragon()
	{
		return chosenByDragon;
	}
	
	public void SetChosenByAnyDragon(bool chosen)
	{
		chosenByDragon = chosen;
	}
	
	/// <summary>
	/// Puts model and shadow back before despawning, so reuse from the pool starts at the start
	/// positions.
	/// </summary>
	public void Reset()
	{
		model.localPosition = modelInitPosition;
		shadow.localPosition = shadowInitPosition;
	}
	
	// RECEIVED MESSAGES
	
	void SweepingFloor()
	{
		if (PoolManager.Pools["Misc"].IsSpawned(transform)) {		// because of the SweepingFloor
			Reset();
			transform.parent = PoolManager.Pools["Misc"].group;
			PoolManager.Pools["Misc"].Despawn(transform);
		}
	}
}
