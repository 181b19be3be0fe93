/*
 * Savable tutorial that, at each day start while registered and if a chef exists, listens for the
 * chef recharging and discharging. A recharge attaches an arrow to the chef, and a discharge
 * removes it and drops the chef listeners. Each nightfall removes any arrow and, once Done, drops
 * the day and night listeners.
 */
using UnityEngine;

public class ChefTutorial : SavableTutorial
{
	private GameObject arrow;
	public GameObject chefArrowPrefab;
	/// <summary>
	/// Local offset of the arrow under the chef object.
	/// </summary>
	public Vector3 arrowOffset = Vector3.zero;
	
	protected override void Init()
	{
		RegisterMe();
	}
	
	private void RegisterMe()
	{
		Managers.Objects.CaveGameManager.DayStarted += StartTutorial;
		Managers.Objects.CaveGameManager.NightStarted += StopTutorial;
	}
	
	private void UnregisterMe()
	{
		Managers.Objects.CaveGameManager.DayStarted -= StartTutorial;
		Managers.Objects.CaveGameManager.NightStarted -= StopTutorial;
	}
	
	/// <summary>
	/// With no chef present nothing is hooked and Done stays unchanged, so the next day tries
	/// again.
	/// </summary>
	private void StartTutorial()
	{
	    ChefScript chef = Managers.Objects.Chef;
		if (chef != null) {
		  chef.ChefRecharged += SpotChef;
		  chef.ChefDischarged += ChefDischarged;
		 
           Done = true; // For now disable tutorial to the next day.
        }
	}

	private void SpotChef()
	{
		GameObject chefGo = Managers.Objects.Chef.gameObject;
		arrow = (GameObject)Instantiate(chefArrowPrefab);
		arrow.transform.parent = chefGo.transform;
		// The arrow is parented to the chef so it follows it.
		arrow.transform.localPosition = arrowOffset;
	}
	
	private void ChefDischarged()
	{
		RemoveArrow();
		
		ChefScript chef = Managers.Objects.Chef;
		chef.ChefRecharged -= SpotChef;
		chef.ChefDischarged -= ChefDischarged;
	}
	
	private void RemoveArrow()
	{
		// Destroy is skipped when no arrow was made or Unity has already destroyed it.
		if (arrow != null)
		{
			Destroy(arrow);
		}
	}

	private void StopTutorial()
	{
		RemoveArrow();

        // Done is set at the first day start that finds a chef, so the day and night listeners are
        // dropped at that same night.
        if (Done)
        {
		    UnregisterMe();
        }
	}
}
