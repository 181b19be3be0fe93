using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps the registered creatures of the cave by kind, and the bought whisp nests, and relays
/// day/night changes to the creatures. Other scripts reach it through GetInstance().
/// </summary>
public class CreatureManager : MonoBehaviour
{
	private static CreatureManager instance = null;

	public delegate void CreatureRegisterHandler(AbstractCreatureCoordinator creature);
	public event CreatureRegisterHandler FrogRegisteredEvent;
	public event CreatureRegisterHandler FrogUnregisteredEvent;

	private IList<FrogCoordinator> frogs = new List<FrogCoordinator>();
	private IList<GnomeCoordinator> gnomes = new List<GnomeCoordinator>();
	private IList<GremlinCoordinator> gremlins = new List<GremlinCoordinator>();
	private IList<TrollCoordinator> trolls = new List<TrollCoordinator>();
	private IList<WhispNest> whispNests = new List<WhispNest>();


	/// <summary>
	/// Lazy lookup that runs only while no instance is cached. If the scene has no CreatureManager
	/// it logs an error and returns null.
	/// </summary>
	public static CreatureManager GetInstance()
	{
		if (instance == null)
		{
			instance = FindObjectOfType(typeof(CreatureManager)) as CreatureManager;
			if (instance == null)
			{
				Debug.LogError("No CreatureManager found!");
			}
		}
		return instance;
	}

	/// <summary>
	/// The live list of registered frogs.
	/// </summary>
	public IList<FrogCoordinator> Frogs
	{
		get { return frogs; }
	}

	/// <summary>
	/// The live list of registered gnomes ("imps" in the game's texts).
	/// </summary>
	public IList<GnomeCoordinator> Imps
	{
		get { return gnomes; }
	}

	/// <summary>
	/// A creature already registered is not added again. Only a frog raises an event.
	/// </summary>
	public void RegisterCreature(AbstractCreatureCoordinator creature)
	{
		if (creature is FrogCoordinator)
		{
			if (AddOnce(frogs, (FrogCoordinator)creature) && FrogRegisteredEvent != null)
			{
				FrogRegisteredEvent(creature);
			}
		}
		else if (creature is GnomeCoordinator)
		{
			AddOnce(gnomes, (GnomeCoordinator)creature);
		}
		else if (creature is GremlinCoordinator)
		{
			AddOnce(gremlins, (GremlinCoordinator)creature);
		}
		else if (creature is TrollCoordinator)
		{
			AddOnce(trolls, (TrollCoordinator)creature);
		}
		else
		{
			Debug.LogWarning("Unknown creature kind: " + creature);
		}
	}

	/// <summary>
	/// A creature that is not registered is ignored, so FrogUnregisteredEvent fires once per frog
	/// even when a nest is both cancelled and sold.
	/// </summary>
	public void UnregisterCreature(AbstractCreatureCoordinator creature)
	{
		if (creature is FrogCoordinator)
		{
			if (frogs.Remove((FrogCoordinator)creature) && FrogUnregisteredEvent != null)
			{
				FrogUnregisteredEvent(creature);
			}
		}
		else if (creature is GnomeCoordinator)
		{
			gnomes.Remove((GnomeCoordinator)creature);
		}
		else if (creature is GremlinCoordinator)
		{
			gremlins.Remove((GremlinCoordinator)creature);
		}
		else if (creature is TrollCoordinator)
		{
			trolls.Remove((TrollCoordinator)creature);
		}
	}

	public void RegisterWhispNest(WhispNest nest)
	{
		AddOnce(whispNests, nest);
	}

	/// <summary>
	/// Adds the item unless the list has it already; returns whether it was added.
	/// </summary>
	private static bool AddOnce<T>(IList<T> list, T item)
	{
		if (list.Contains(item))
		{
			return false;
		}
		list.Add(item);
		return true;
	}

	public void UnregisterWhispNest(WhispNest nest)
	{
		whispNests.Remove(nest);
	}

	/// <summary>
	/// The counts below are the shop's price tiers for each kind.
	/// </summary>
	public int NumberOfFrogs()
	{
		return frogs.Count;
	}

	public int NumberOfGnomes()
	{
		return gnomes.Count;
	}

	public int NumberOfGremlins()
	{
		return gremlins.Count;
	}

	public int NumberOfTrolls()
	{
		return trolls.Count;
	}

	/// <summary>
	/// Whisps live in their nests, so a nest counts as one whisp.
	/// </summary>
	public int NumberOfWhisps()
	{
		return whispNests.Count;
	}

	/// <summary>
	/// The creatures' share of the cave population: every creature and whisp nest, less one while
	/// at least one gnome exists, since the first gnome is free of the population limit.
	/// </summary>
	public int PopulationOfAllCreatures()
	{
		int population = frogs.Count + gnomes.Count + gremlins.Count + trolls.Count + whispNests.Count;
		if (gnomes.Count > 0)
		{
			population--;
		}
		return population;
	}

	/// <summary>
	/// Returns the first gnome in registration order that has no work, or null when every gnome
	/// is busy or none exists.
	/// </summary>
	public GnomeCoordinator GetNonEngagedGnome()
	{
		foreach (GnomeCoordinator gnome in gnomes)
		{
			if (!gnome.Engaged)
			{
				return gnome;
			}
		}
		return null;
	}

	/// <summary>
	/// Rubble can be clicked only while a free gnome exists. In edit mode the piles are left as
	/// Debris.EditOn set them; Debris.EditOff applies the same rule when edit mode ends.
	/// </summary>
	public void CheckGnomes()
	{
		if (Managers.Objects.EditManager.InEditMode)
		{
			return;
		}

		if (GetNonEngagedGnome() != null)
		{
			Debris.MakeAllDebrisesClickable();
		}
		else
		{
			Debris.MakeAllDebrisesNonClickable();
		}
	}

	/// <summary>
	/// Every registered creature goes to sleep.
	/// </summary>
	public void NightStarted()
	{
		foreach (AbstractCreatureCoordinator creature in GetAllCreatures())
		{
			creature.Sleep();
		}
	}

	/// <summary>
	/// Every registered creature wakes up.
	/// </summary>
	public void DayStarted()
	{
		foreach (AbstractCreatureCoordinator creature in GetAllCreatures())
		{
			creature.WakeUp();
		}
	}

	/// <summary>
	/// A copy, so a creature may unregister while the day/night loops run.
	/// </summary>
	private IList<AbstractCreatureCoordinator> GetAllCreatures()
	{
		List<AbstractCreatureCoordinator> creatures = new List<AbstractCreatureCoordinator>(frogs);
		creatures.AddRange(gnomes);
		creatures.AddRange(gremlins);
		creatures.AddRange(trolls);
		return creatures;
	}
}
