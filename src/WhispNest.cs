/*
 * A whisp nest in the cave, parented under the WhispNests container on Start and tied to the
 * cave's day/night cycle. At night its box collider is enlarged so it can be clicked, and by day
 * it is shrunk to almost nothing. Both transitions are also forwarded to its PlayMaker FSM as
 * events. The item handlers register or unregister the nest with the creature manager and update
 * the cave population.
 */
using UnityEngine;

public class WhispNest : MonoBehaviour 
{
    public PlayMakerFSM fsm;

	void Start()
	{
		transform.parent = Managers.Objects.WhispNests.transform;

		Managers.Objects.CaveGameManager.NightStarted += MakeClickable;
    	Managers.Objects.CaveGameManager.DayStarted += MakeNonClickable;
    	Managers.Objects.CaveGameManager.DayStarted += DayStarted;
    	Managers.Objects.CaveGameManager.NightStarted += NightStarted;
	}

	// #############################################
	// Called by Playmaker when it's time to do stuff
	// #############################################
	void ItemBought()
	{
		Managers.Objects.CreatureManager.RegisterWhispNest(this);
		
		Managers.Player.TriggerPopulationChanged();
    }

	/// <summary>
	/// Undoes Start and ItemBought: the four removals mirror the four subscriptions, and
	/// TriggerPopulationChanged announces the population drop.
	/// </summary>
	void ItemSold()
	{
		transform.parent = null;

		Managers.Objects.CreatureManager.UnregisterWhispNest(this);

        Managers.Player.EditCavePopulation--;
		Managers.Player.TriggerPopulationChanged();

		Managers.Objects.CaveGameManager.NightStarted -= MakeClickable;
    	Managers.Objects.CaveGameManager.DayStarted -= MakeNonClickable;
    	Managers.Objects.CaveGameManager.DayStarted -= DayStarted;
    	Managers.Objects.CaveGameManager.NightStarted -= NightStarted;
	}

	// #############################################
	// Called by Playmaker when the player is about to ffffail.... to do what is called in ItemSold
	// #############################################
	void ItemBuyingCancelled()
	{
		// Called before ItemSold, due to there not being enough cyan.
		transform.parent = null;

		// Unlike ItemSold, this unregisters nothing and leaves the population unchanged; only the
		// parent and the subscriptions are undone.
		Managers.Objects.CaveGameManager.NightStarted -= MakeClickable;
    	Managers.Objects.CaveGameManager.DayStarted -= MakeNonClickable;
    	Managers.Objects.CaveGameManager.DayStarted -= DayStarted;
    	Managers.Objects.CaveGameManager.NightStarted -= NightStarted;
	}

    void DayStarted()
    {
        fsm.Fsm.Event("DAY_STARTED");
    }

    void NightStarted()
    {
        fsm.Fsm.Event("NIGHT_STARTED");
    }

	// #############################################
	// Daytime/Nighttime clickness schedualling
	// #############################################
	private void MakeNonClickable()
    {
        // The collider keeps a 0.01 box by day rather than being disabled.
        GetComponent<BoxCollider>().size = new Vector3(0.01f, 0.01f, 0.01f);
    }

    private void MakeClickable()
    {
        GetComponent<BoxCollider>().size = new Vector3(1.4f, 0.9f, 3.5f);
    }
}
