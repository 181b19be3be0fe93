/*
 * Keeps the game's food bookkeeping: a lazily built list of food racks under the Racks object, the
 * food lying on the floor, and GameObject listeners told by SendMessage when food appears or
 * vanishes. Food taken from a rack, a chef or nowhere flies along an iTween path, then is parented
 * to the sweeping floor, added to the active list and announced. Dragons ask for the nearest
 * unclaimed food, and destroying food removes it from the list at once while the visual despawn
 * waits. It also sums rack counts and prices and hands out a nightly quota of auto feeds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FoodManager : MonoBehaviour
{
	/// <summary>
	/// Raised with the current rack count whenever the rack list is rebuilt or a rack is registered
	/// or unregistered.
	/// </summary>
	public delegate void FoodRackChangeHandler(int foodRacksCount);
	public event FoodRackChangeHandler FoodRacksChanged;

	/// <summary>
	/// Raised without arguments whenever any subscribed rack reports a new food count.
	/// </summary>
	public delegate void FoodCountChangedHandler();
	public event FoodCountChangedHandler FoodCountChanged;
	
	/// <summary>
	/// Null until first needed; GetAllFoodRacks, RegisterFoodRack and Restore build it from the
	/// children of Racks.
	/// </summary>
	IList<GameObject> foodRacks = null;

	IList<GameObject> activeFoods = new List<GameObject>();
	/// <summary>
	/// Each listener is held once, since AddListener ignores duplicates.
	/// </summary>
	IList<GameObject> listeners = new List<GameObject>();
	
	/// <summary>
	/// FoodRack reads this to decide whether clicking a rack feeds a dragon and how large its
	/// daytime collider is.
	/// </summary>
	public bool foodRackFeeding = true;
	
	public bool FoodRackFeeding
	{
		get { return foodRackFeeding; }
	}
	
	int foodPrice = 2;
	public int FoodPrice
	{
		// The base price of 2 is passed through the difficulty settings before use.
		get { return Managers.Objects.Difficulty.GetFoodPrice(foodPrice); }
	}
	public int autoFeedsPerDay = 1;
	/// <summary>
	/// Starts at zero, so no auto feed happens until the first NightStarted refills it.
	/// </summary>
	int autoFeedsLeft;
	
	void Start()
	{
		Managers.Player.Food2Upgraded += RefreshLevel;
		Managers.Player.Food3Upgraded += RefreshLevel;
		RefreshLevel();
		
		Managers.Objects.CaveGameManager.NightStarted += NightFell;
	}
	
	/// <summary>
	/// Swaps the shared food prefab that racks spawn from; the highest upgrade owned wins.
	/// </summary>
	void RefreshLevel()
	{
		if (Managers.Player.Food3Upgrade) {
			Managers.Prefabs.foodPrefab = Managers.Prefabs.foodPrefabLvl3;
		} else if (Managers.Player.Food2Upgrade) {
			Managers.Prefabs.foodPrefab = Managers.Prefabs.foodPrefabLvl2;
		} else {
			Managers.Prefabs.foodPrefab = Managers.Prefabs.foodPrefabLvl1;
		}
	}
	
	/// <summary>
	/// Matches the rack event's signature so it can be subscribed directly; the count itself is
	/// dropped.
	/// </summary>
	void TriggerFoodCountChanged(int foodRackCount)
	{
		if (FoodCountChanged != null) {
			FoodCountChanged.Invoke();
		}
	}
	
	public void AddListener(GameObject listener)
	{
		if (!listeners.Contains(listener)) {
			listeners.Add(listener);
		}
	}
	
	public void RemoveListener(GameObject listener)
	{
		listeners.Remove(listener);
	}
	
	public void ClearListeners()
	{
		listeners.Clear();
	}
	
	void TriggerFoodCreated()
	{
		foreach (var listener in listeners) {
			// DontRequireReceiver lets listeners without a FoodCreated handler be skipped
			// silently.
			listener.SendMessage("FoodCreated", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	void TriggerFoodVanished(FoodScript food)
	{
		foreach (var listener in listeners) {
			listener.SendMessage("FoodVanished", food, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public bool HasAnyFood()
	{
		return GetNotEmptyFoodRack() != null;
	}
	
	public void CreateFoodFromRack(Vector3 position)
	{
		// Takes from the first non-empty rack in list order; if every rack is empty nothing
		// happens.
		GameObject foodRack = GetNotEmptyFoodRack();
		if (foodRack != null) {
			GameObject newFood = foodRack.GetComponent<FoodRack>().GetFood();
			StartCoroutine(AddFood(newFood, position, 0.3f));
		}
	}
	
	public void CreateFoodFromChef(GameObject food, Vector3 targetPosition)
	{
		StartCoroutine(AddFood(food, targetPosition, 0.7f));
	}
	
	public void CreateFoodFromNowhere(GameObject food, Vector3 targetPosition)
	{
		StartCoroutine(AddFood(food, targetPosition, 1.5f));
	}
	
	IEnumerator AddFood(GameObject food, Vector3 targetPosition, float time)
	{
		// The path rises 3 units above the start before dropping to the target, giving an arc.
		Vector3[] path = new Vector3[] { food.transform.position + new Vector3(0, 3, 0), targetPosition };
		iTween.MoveTo(food, iTween.Hash("path", path, "time", time, "easetype", iTween.EaseType.easeInQuad));
		iTween.RotateTo(food, new Vector3(30, 0, 0), time);
		
		Transform particles = null;
		if (GameUtils.PARTICLES_ON) {
			Vector3 particlesPosition = food.transform.position;
			// Particles sit one unit further along z and are parented to the food so they follow
			// it in flight.
			particlesPosition.z++;
			particles = PoolManager.Pools["Particles"].Spawn(Managers.Prefabs.foodParticles, particlesPosition, Quaternion.identity);
			particles.parent = food.transform;
		}
		Managers.Audio.Food.Play();
		yield return new WaitForSeconds(time);
		if (GameUtils.PARTICLES_ON) {
			// Handed back to the pool group before the food is reparented, so they stay behind and
			// are switched off.
			particles.parent = PoolManager.Pools["Particles"].group;
			particles.GetComponent<ManualTrigger>().SendTriggerOnManually();
		}

		food.transform.parent = Managers.Objects.SweepingFloor.transform;
		food.animation.Play();
		activeFoods.Add(food);
		// New food clears every claim, so dragons choose again with the new food counted.
		ResetAllChosenFoods();
		TriggerFoodCreated();
	}
	
	public void DestroyFood(GameObject food, float visualDelay, bool makeBone)
	{
		StartCoroutine(DestroyFoodCoroutine(food, visualDelay, makeBone));
	}
	
	IEnumerator DestroyFoodCoroutine(GameObject food, float visualDelay, bool makeBone)
	{		
		// Removal and the vanish notice run before the first yield, so they take effect as soon as
		// DestroyFood is called.
		activeFoods.Remove(food);
		FoodScript foodScript = food.GetComponent<FoodScript>();
		TriggerFoodVanished(foodScript);
		
		yield return new WaitForSeconds(visualDelay);
		
		if (makeBone) {
			if (food != null) {		// because of the SweepingFloor
				PoolManager.Pools["Misc"].Spawn(Managers.Prefabs.bonePrefab, food.transform.position, Quaternion.identity);
			}
		}
		
		// FoodScript.SweepingFloor despawns the same object, so these checks keep it from being
		// despawned twice.
		if (food != null && PoolManager.Pools["Misc"].IsSpawned(food.transform)) {		// because of the SweepingFloor
			food.GetComponent<FoodScript>().Reset();
			food.transform.parent = PoolManager.Pools["Misc"].group;
			PoolManager.Pools["Misc"].Despawn(food.transform);
		}
	}
	
	public bool ContainsFood()
	{
		return activeFoods.Count > 0;
	}
	
	GameObject GetClosestNonChosenFood(Vector3 myPosition)
	{
		GameObject closestFood = null;
		// The large start value lets any real distance win; the result is null when every food is
		// claimed or none exists.
		float closestDistance = 999999f;
		foreach (var food in activeFoods) {
			FoodScript foodScript = food.GetComponent<FoodScript>();

			if (!foodScript.IsChosenByAnyDragon()) {
				float distance = Vector3.Distance(myPosition, foodScript.transform.position);
				if (distance < closestDistance) {
					closestFood = foodScript.gameObject;
					closestDistance = distance;
				}
			}
		}
		return closestFood;
	}
	
	GameObject GetClosestFood(Vector3 myPosition)
	{
		GameObject closestFood = null;
		float closestDistance = 999999f;
		foreach (var food in activeFoods) {
			FoodScript foodScript = food.GetComponent<FoodScript>();
			float distance = Vector3.Distance(myPosition, foodScript.transform.position);
			if (distance < closestDistance) {
				closestFood = foodScript.gameObject;
				closestDistance = distance;
			}
		}
		return closestFood;
	}
	
	public GameObject GetClosestNonChosenFoodFirst(Vector3 myPosition)
	{
		if (!ContainsFood()) return null;

		GameObject closestFood = GetClosestNonChosenFood(myPosition);
		// When all food is claimed the nearest one is returned anyway, so several dragons can
		// share it.
		if (closestFood == null) closestFood = GetClosestFood(myPosition);
		return closestFood;
	}
	
	void ResetAllChosenFoods()
	{
		foreach (var food in activeFoods) {
			FoodScript script = food.GetComponent<FoodScript>();
			script.SetChosenByAnyDragon(false);
		}
	}
		
	// CLEAR, RESTORE
	
	public void Clear()
	{
		// Each DestroyFood removes activeFoods[0] synchronously before its coroutine yields, so
		// the list shrinks and the loop ends.
		while (ContainsFood()) {
			DestroyFood(activeFoods[0], 0, false);
		}
	}
	
	public void Restore()
	{
		// Rebuilds the rack list from the scene before each rack redraws its saved count.
		FindAndFillFoodRacks();
		foreach (var foodRack in GetAllFoodRacks()) {
			foodRack.GetComponent<FoodRack>().Restore();
		}
	}
	
	// FOOD RACKS
	
	public IList<GameObject> GetAllFoodRacks()
	{
		if (foodRacks == null) {
			FindAndFillFoodRacks();
		}
		// Returns the live list, so callers see later registrations and removals.
		return foodRacks;
	}
	
	public void RegisterFoodRack(GameObject foodRack)
	{
		if (foodRacks == null) {
			FindAndFillFoodRacks();
		}
		if (!foodRacks.Contains(foodRack)) {
			foodRacks.Add(foodRack);
		}
		// The old local position is reapplied because changing the parent keeps the world position
		// by default.
		Vector3 localPosition = foodRack.transform.localPosition;
		foodRack.transform.parent = Managers.Objects.Racks.transform;
		foodRack.transform.localPosition = localPosition;
		
		foodRack.GetComponent<FoodRack>().FoodRackCountChanged += TriggerFoodCountChanged;
		
		if (FoodRacksChanged != null) {
			FoodRacksChanged.Invoke(foodRacks.Count);
		}
	}
	
	public void UnregisterFoodRack(GameObject foodRack)
	{
		// Does nothing if the list was never built.
		if (foodRacks != null) {
			foodRacks.Remove(foodRack);
			foodRack.transform.parent = null;
			
			foodRack.GetComponent<FoodRack>().FoodRackCountChanged -= TriggerFoodCountChanged;
			
			if (FoodRacksChanged != null) {
				FoodRacksChanged.Invoke(foodRacks.Count);
			}
		}
	}
	
	void FindAndFillFoodRacks()
	{
		// Replaces any existing list with a fresh one from the children of Racks and subscribes
		// each rack.
		foodRacks = new List<GameObject>();
		FoodRack[] racks = Managers.Objects.Racks.GetComponentsInChildren<FoodRack>();
		foreach (var rack in racks) {
			foodRacks.Add(rack.gameObject);
			rack.FoodRackCountChanged += TriggerFoodCountChanged;
		}
		if (FoodRacksChanged != null) {
			FoodRacksChanged.Invoke(foodRacks.Count);
		}
	}
	
	GameObject GetNotEmptyFoodRack()
	{
		foreach (var rack in GetAllFoodRacks()) {
			FoodRack racksScript = rack.GetComponent<FoodRack>();
			if (!racksScript.IsEmpty()) {
				return rack;
			}
		}
		return null;
	}
	
	public GameObject GetNotFullFoodRack()
	{
		foreach (var rack in GetAllFoodRacks()) {
			FoodRack racksScript = rack.GetComponent<FoodRack>();
			if (!racksScript.IsFull()) {
				return rack;
			}
		}
		return null;
	}
	
	public int GetOverallFoodCount()
	{
		int overallFoodCount = 0;
		foreach (GameObject foodRack in GetAllFoodRacks()) {
			overallFoodCount += foodRack.GetComponent<FoodRack>().FoodCount;
		}
		return overallFoodCount;
	}
	
	public int GetOverallFoodRacksCapacity()
	{
		int overallFoodRackCapacity = 0;
		foreach (GameObject foodRack in GetAllFoodRacks()) {
			overallFoodRackCapacity += foodRack.GetComponent<FoodRack>().Capacity;
		}
		return overallFoodRackCapacity;
	}
	
	public int GetPriceToFillAll()
	{
		int cost = GetPriceToFullFillAll();
		if (cost <= Managers.Player.Money) {
			return cost;
		} else {
			// Pays for a full refill when affordable, otherwise for the most whole food the money
			// buys: price 2, money 7 and refill cost 12 give 3 × 2 = 6.
			int count = Managers.Player.Money / FoodPrice;
			return count * FoodPrice;
		}
	}
	
	int GetPriceToFullFillAll()
	{
		int cost = 0;
		foreach (GameObject foodRack in GetAllFoodRacks()) {
			cost += foodRack.GetComponent<FoodRack>().GetPriceToFullFill();
		}
		return cost;
	}
	
	public void RequestAutoFeed(DragonCoordinator dragon)
	{
		// A feed is used up only if some rack has food; it then acts as a click on the dragon.
		if (autoFeedsLeft > 0 && HasAnyFood()) {
			autoFeedsLeft--;
			dragon.OnMouseDown();
		}
	}
	
	void NightFell()
	{
		// Refills the quota at each nightfall; unused feeds do not carry over.
		autoFeedsLeft = autoFeedsPerDay;
	}
}
