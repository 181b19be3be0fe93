/*
 * Shows a rack's food as a row of pooled food objects under its FoodPoint child and keeps
 * FoodCount in step with them. Every change redraws the whole row and raises FoodRackCountChanged,
 * which FoodManager forwards. Capacity follows the player's rack upgrades, the collider is resized
 * at day and night, and ItemBought, ItemSold and ItemBuyingCancelled register or release the rack
 * and its subscriptions. A rack can be sold only while at least two racks exist.
 */
using UnityEngine;

public class FoodRack : MonoBehaviour
{
	public delegate void FoodRackCountChangedHandler(int count);
	public event FoodRackCountChangedHandler FoodRackCountChanged;
	
	public int capacityLvl1 = 6;
	public int capacityLvl2 = 8;
	public int capacityLvl3 = 10;
	/// <summary>
	/// Used only until RefreshLevel picks one of the level capacities during init.
	/// </summary>
	private int capacity = 5;
	public int Capacity
	{
		get { return capacity; }
	}
	private int foodCount;
	public int FoodCount
	{
		get { return foodCount; }
		private set { foodCount = value; }
	}
	public float length = 3;
	private float[] foodPositions;
	
	private Transform foodPoint;
	
	/// <summary>
	/// Gives each food slot a slightly different depth across the row, from 0.008 down to -0.008.
	/// </summary>
	private float zMin = 0.008f;
	private float zMax = -0.008f;
	
	
	// INIT
	
	void Start()
	{
		init();
	}
	
	bool inited;
	
	/// <summary>
	/// Start, Restore and FillRackFull all call this, so setup runs once, whichever of them comes
	/// first.
	/// </summary>
	void init()
	{
		if (inited) return;
		foodPoint = transform.FindChild("FoodPoint");
		ComputeFoodPositions();
		
		Managers.Objects.CaveGameManager.NightStarted += MakeClickable;
		Managers.Objects.CaveGameManager.DayStarted += MakeNonClickable;
		
		Managers.Player.FoodRack2Upgraded += RefreshLevel;
		Managers.Player.FoodRack3Upgraded += RefreshLevel;
		MakeFoodRacksSellable(Managers.Food.GetAllFoodRacks().Count >= 2);
		RefreshLevel();
		inited = true;
	}
	
	public void RefreshLevel()
	{
		if (Managers.Player.FoodRack3Upgrade) {
			capacity = capacityLvl3;
			FillRackAt(FoodCount);
		} else if (Managers.Player.FoodRack2Upgrade) {
			capacity = capacityLvl2;
			FillRackAt(FoodCount);
		} else {
			capacity = capacityLvl1;
			FillRackAt(FoodCount);
		}
	}
	
	public void Restore()
	{
		init();
		FillRackAt(FoodCount);
	}
	
	// Private functions
	
	void ComputeFoodPositions()
	{
		// Spreads Capacity slots evenly over length, centred on zero: length 3 and capacity 6 give
		// a gap of 0.6 and x from -1.5 to 1.5.
		foodPositions = new float[Capacity];
		
		float gap = length / (Capacity - 1);
		float leftEnd = -length / 2;
		for (int i = 0; i < Capacity; i++) {
			foodPositions[i] = leftEnd + i * gap;
		}
	}
	
	// The rest
	
	public void FillRackFull()
	{
		init();
		FillRackAt(Capacity);
	}
	
	public void AddFoods(int count)
	{
		FillRackAt(FoodCount + count);
	}

	/// <summary>
	/// Rebuilds from scratch: positions are recomputed for the current capacity, all food is
	/// despawned, then count items are respawned.
	/// </summary>
	void FillRackAt(int count)
	{
		if (count > Capacity) Debug.LogError("Can't fill FoodRack. Capacity overflow.");
		
		ComputeFoodPositions();
		DestroyAllFood();
		for (int i = 0; i < count; ++i) {
			CreateFoodAtPosition(foodPositions[i], 0, GetZForFoodAtIndex(i));
		}
		FoodCount = count;
		
		if (FoodRackCountChanged != null) {
			FoodRackCountChanged.Invoke(FoodCount);
		}
	}
	
	void CreateFoodAtPosition(float x, float y, float z)
	{
		Transform food = PoolManager.Pools["Misc"].Spawn(Managers.Prefabs.foodPrefab);
		food.parent = foodPoint;
		food.localPosition = new Vector3(x, y, z);
		food.rotation = Quaternion.Euler(30, 0, -90);
	}
	
	float GetZForFoodAtIndex(int index)
	{
		float zTotalEstimate = zMax - zMin;
		// With capacity 6 the step is -0.0032, so index 0 gets 0.008 and index 5 gets -0.008.
		float zGapEstimate = zTotalEstimate / (Capacity - 1);
		return zMin + index * zGapEstimate;
	}
	
	void DestroyAllFood()
	{
		foreach (var foodScript in GetAllFood()) {
			foodScript.transform.parent = PoolManager.Pools["Misc"].group;
			PoolManager.Pools["Misc"].Despawn(foodScript.transform);
		}
	}
	
	// THE REST
	
	public GameObject GetFood()
	{
		// Recounts from the actual children first, then detaches the last food so it no longer
		// counts as part of the rack; FoodManager calls this only on a rack that is not empty.
		FoodCount = GetAllFood().Length;
		FoodScript foodScript = GetAllFood()[FoodCount - 1];
		foodScript.transform.parent = null;
		FoodCount--;
		FoodRackCountChanged.Invoke(FoodCount);
		return foodScript.gameObject;
	}
	
	FoodScript[] GetAllFood()
	{
		return GetComponentsInChildren<FoodScript>();
	}
	
	// SELLABLE
	
	public bool IsEmpty()
	{
		return FoodCount == 0;
	}
	
	public bool IsFull()
	{
		return FoodCount == Capacity;
	}
	
	public int GetPriceToFullFill()
	{
		// For example, capacity 8 with 3 foods at price 2 costs 10.
		return (Capacity - FoodCount) * Managers.Food.FoodPrice;
	}
	
	public int GetPriceToFill () {
		int cost = GetPriceToFullFill();
		if (cost <= Managers.Player.Money) {
			return cost;
		} else {
			int count = Managers.Player.Money / Managers.Food.FoodPrice;
			return count * Managers.Food.FoodPrice;
		}
	}
	
	/// <summary>
	/// By day the collider stays flat while rack feeding is on and shrinks to almost nothing when
	/// it is off; at night MakeClickable gives it full depth.
	/// </summary>
	public void MakeNonClickable()
	{
		if (Managers.Food.FoodRackFeeding) {
			GetComponent<BoxCollider>().size = new Vector3(2.7f, 0.9f, 0.01f);
		} else {
			GetComponent<BoxCollider>().size = new Vector3(0.01f, 0.01f, 0.01f);
		}
	}
	
	public void MakeClickable()
	{
		GetComponent<BoxCollider>().size = new Vector3(2.7f, 0.9f, 3.5f);
	}
	
	void ItemBought()
	{
		Managers.Food.RegisterFoodRack(gameObject);
		FillRackFull();
		MakeFoodRacksSellable(Managers.Food.GetAllFoodRacks().Count >= 2);
	}
	
	void ItemBuyingCancelled()
	{
		// Undoes the subscriptions made in init for a rack that was never placed.
		Managers.Objects.CaveGameManager.NightStarted -= MakeClickable;
		Managers.Objects.CaveGameManager.DayStarted -= MakeNonClickable;
		Managers.Player.FoodRack2Upgraded -= RefreshLevel;
		Managers.Player.FoodRack3Upgraded -= RefreshLevel;
	}
	
	void ItemSold()
	{
		Managers.Food.UnregisterFoodRack(gameObject);
		
		Managers.Objects.CaveGameManager.NightStarted -= MakeClickable;
		Managers.Objects.CaveGameManager.DayStarted -= MakeNonClickable;
		Managers.Player.FoodRack2Upgraded -= RefreshLevel;
		Managers.Player.FoodRack3Upgraded -= RefreshLevel;
		MakeFoodRacksSellable(Managers.Food.GetAllFoodRacks().Count >= 2);
	}
	
	/// <summary>
	/// Applies to every rack, so a lone rack cannot be sold.
	/// </summary>
	void MakeFoodRacksSellable(bool sellable)
	{
		foreach (var rack in Managers.Food.GetAllFoodRacks()) {
			rack.GetComponentInChildren<SellableItem>().Sellable = sellable;
		}
	}
	
	public void OnMouseDown()
	{
		// Clicks on an empty rack, or with rack feeding off, do nothing; otherwise a hungry unfed
		// dragon is fed as if it had been clicked.
		if (IsEmpty() || !Managers.Food.FoodRackFeeding) return;
		
		DragonCoordinator dragon = Managers.Objects.DragonManager.GetHungryUnfedDragon();
		if (dragon != null) {
			dragon.OnMouseDown();
		}
	}
}
