/*
 * Keeps the scene's list of dragon objects and drives them and the nests through the day and night
 * cycle. RegisterDragon and UnregisterDragon hook each dragon into the food manager and into the
 * edit manager's enter and exit events, and raise matching events for other listeners. Restore
 * registers each DragonCoordinator that FindObjectsOfType returns. NightStarted and DayStarted
 * reach every registered dragon and every nest under the nests object. Six flags record, per
 * dragon order, whether a level 2 or level 3 dragon exists, and they are read and written only
 * through the paired accessors.
 */
using UnityEngine;
using System.Collections.Generic;

public class DragonManager : MonoBehaviour
{
    /// <summary>
    /// Cached by GetInstance after the first successful scene search.
    /// </summary>
    private static DragonManager instance = null;

    public delegate void DragonRegisterHandler(GameObject dragon);
    public event DragonRegisterHandler DragonRegistered;
    public event DragonRegisterHandler DragonUnregistered;
    public event DragonRegisterHandler DragonFed;

    /// <summary>
    /// Kept in registration order, which decides which dragon GetHungryUnfedDragon returns first;
    /// Add makes no duplicate check.
    /// </summary>
    private IList<GameObject> dragons = new List<GameObject>();

    private bool dragon1Lvl2Exists;
    private bool dragon1Lvl3Exists;
    private bool dragon2Lvl2Exists;
    private bool dragon2Lvl3Exists;
    private bool dragon3Lvl2Exists;
    private bool dragon3Lvl3Exists;


    /// <summary>
    /// Searches the scene only while nothing is cached, so until a DragonManager exists every call
    /// searches again, logs an error and returns null.
    /// </summary>
    public static DragonManager GetInstance()
    {
        if( instance == null )
        {
            instance = FindObjectOfType( typeof( DragonManager ) ) as DragonManager;
            if( instance == null )
            {
                Debug.LogError( "No DragonManager found!" );
            }
        }

        return instance;
    }

    public void Restore()
    {
        // Each coordinator is registered before its own Restore runs, so its food listener,
        // edit-mode handlers and the DragonRegistered event are already in place. Calling this
        // twice registers each dragon twice.
        Object[] dragonCoords = FindObjectsOfType( typeof( DragonCoordinator ) );

        foreach( DragonCoordinator coordinator in dragonCoords )
        {
            RegisterDragon( coordinator.gameObject );
            coordinator.Restore();
        }
    }

    /// <summary>
    /// The dragon must carry a DragonCoordinator, whose ParentUnderNest and ParentBesideNest then
    /// run when edit mode is entered and exited.
    /// </summary>
    public void RegisterDragon( GameObject dragon )
    {
        dragons.Add( dragon );

        Managers.Food.AddListener( dragon );

		Managers.Objects.EditManager.EditModeEntered += dragon.GetComponent<DragonCoordinator>().ParentUnderNest;
		Managers.Objects.EditManager.EditModeExited += dragon.GetComponent<DragonCoordinator>().ParentBesideNest;

        if( DragonRegistered != null )
        {
            DragonRegistered( dragon );
        }
    }

	public void UnregisterDragon( GameObject dragon )
	{
		dragons.Remove( dragon );

		Managers.Food.RemoveListener( dragon );

		// Removal works because delegates built from the same method on the same component compare
		// equal to the ones added in RegisterDragon.
		Managers.Objects.EditManager.EditModeEntered -= dragon.GetComponent<DragonCoordinator>().ParentUnderNest;
		Managers.Objects.EditManager.EditModeExited -= dragon.GetComponent<DragonCoordinator>().ParentBesideNest;

		if( DragonUnregistered != null )
		{
			DragonUnregistered( dragon );
		}
	}

    /// <summary>
    /// Returns the live list, not a copy, so a caller's changes alter the registry.
    /// </summary>
    public IList<GameObject> GetAllDragons()
    {
        return dragons;
    }

    /// <summary>
    /// Counts registered dragons whose DragonLevelScript has the given order; every registered
    /// dragon needs that component.
    /// </summary>
    public int GetNumberOfDragons( CHAPTER_DRAGON_ORDER order )
    {
        int number = 0;

        foreach( GameObject dragon in dragons )
        {
            if( dragon.GetComponent<DragonLevelScript>().dragonOrder == order )
            {
                number++;
            }
        }

        return number;
    }

    public int GetNumberOfNests( CHAPTER_DRAGON_ORDER order )
    {
        int number = 0;
        // When the nests object holds no NestScript, the nests under the night cave are counted
        // instead.
        NestScript[] nests = Managers.Objects.Nests.GetComponentsInChildren<NestScript>();
        if( nests == null || nests.Length == 0 )
        {
            nests = Managers.Objects.CaveNight.GetComponentsInChildren<NestScript>();
        }
        foreach( NestScript nest in nests )
        {
            if( nest.GetDragonOrder() == order )
            {
                number++;
            }
        }

        return number;
    }

    private void SendAllDragonsSleep()
    {
        foreach (GameObject dragon in dragons)
        {
            dragon.GetComponent<DragonCoordinator>().Sleep();
        }
    }

    private void WakeAllDragons()
    {
        foreach (GameObject dragon in dragons)
        {
            dragon.GetComponent<DragonCoordinator>().WakeUp();
        }
    }

    private void MakeEggs()
    {
        foreach( NestScript nest in GetAllNests() )
        {
            nest.TryToMakeEgg();
        }
    }
    private void MakeEggsClickable()
    {
        foreach (NestScript nest in GetAllNests())
        {
            nest.MakeEggClickable();
        }
    }
    private void MakeEggsNonClickable()
    {
        foreach( NestScript nest in GetAllNests() )
        {
            nest.MakeEggNonClickable();
        }
    }
    private void MakeNestNonClickable()
    {
        foreach (NestScript nest in GetAllNests())
        {
            nest.MakeNestNonClickable();
        }
    }
    private void MakeNestClickable()
    {
        foreach (NestScript nest in GetAllNests())
        {
            nest.MakeNestClickable();
        }
    }

    /// <summary>
    /// At night dragons sleep and clicking moves from eggs to nests.
    /// </summary>
    public void NightStarted()
    {
        SendAllDragonsSleep();

        MakeEggsNonClickable();
        MakeNestClickable();
    }

    /// <summary>
    /// By day dragons wake, each nest gets a chance to make an egg, and clicking swaps back to
    /// eggs. Eggs are made before the clickable pass runs over the same nests.
    /// </summary>
    public void DayStarted()
    {
        WakeAllDragons();

        MakeEggs();
        MakeEggsClickable();
        MakeNestNonClickable();
    }

    /// <summary>
    /// Searches only under the nests object, without the CaveNight fallback that GetNumberOfNests
    /// uses.
    /// </summary>
    public NestScript[] GetAllNests()
    {
        return Managers.Objects.Nests.GetComponentsInChildren<NestScript>();
    }

    /// <summary>
    /// Any order other than FIRST, SECOND or THIRD reports false.
    /// </summary>
    public bool IsDragonLevel2Exist( CHAPTER_DRAGON_ORDER order )
    {
        if( order == CHAPTER_DRAGON_ORDER.FIRST )
        {
            return dragon1Lvl2Exists;
        }
        else if( order == CHAPTER_DRAGON_ORDER.SECOND )
        {
            return dragon2Lvl2Exists;
        }
        else if (order == CHAPTER_DRAGON_ORDER.THIRD)
        {
            return dragon3Lvl2Exists;
        }
        return false;
    }

    public bool IsDragonLevel3Exist( CHAPTER_DRAGON_ORDER order )
    {
        if (order == CHAPTER_DRAGON_ORDER.FIRST)
        {
            return dragon1Lvl3Exists;
        }
        else if (order == CHAPTER_DRAGON_ORDER.SECOND)
        {
            return dragon2Lvl3Exists;
        }
        else if (order == CHAPTER_DRAGON_ORDER.THIRD)
        {
            return dragon3Lvl3Exists;
        }
        return false;
    }

    /// <summary>
    /// Any order other than the three known ones is ignored.
    /// </summary>
    public void SetDragonLvl2Exist( CHAPTER_DRAGON_ORDER order, bool exist )
    {
        if (order == CHAPTER_DRAGON_ORDER.FIRST)
        {
            dragon1Lvl2Exists = exist;
        }
        else if (order == CHAPTER_DRAGON_ORDER.SECOND)
        {
            dragon2Lvl2Exists = exist;
        }
        else if (order == CHAPTER_DRAGON_ORDER.THIRD)
        {
            dragon3Lvl2Exists = exist;
        }
    }

    public void SetDragonLvl3Exist( CHAPTER_DRAGON_ORDER order, bool exist )
    {
        if (order == CHAPTER_DRAGON_ORDER.FIRST)
        {
            dragon1Lvl3Exists = exist;
        }
        else if (order == CHAPTER_DRAGON_ORDER.SECOND)
        {
            dragon2Lvl3Exists = exist;
        }
        else if (order == CHAPTER_DRAGON_ORDER.THIRD)
        {
            dragon3Lvl3Exists = exist;
        }
    }

    public void TriggerDragonFed( GameObject dragon )
    {
        if( DragonFed != null )
        {
            DragonFed( dragon );
        }
    }

    /// <summary>
    /// Returns the first dragon in registration order that is hungry and has no food sent yet, or
    /// null when none qualifies.
    /// </summary>
    public DragonCoordinator GetHungryUnfedDragon()
    {
        foreach( GameObject dragon in dragons )
        {
            DragonCoordinator coordinator = dragon.GetComponent<DragonCoordinator>();
            if( coordinator.IsHungry && !coordinator.FoodSent )
            {
                return coordinator;
            }
        }
        return null;
    }
}
