/*
 * Treats all cave chests as one gem store. The chest list is found lazily by the "Chest" tag and
 * then kept current by RegisterCaveChest and UnregisterCaveChest. ChestNumberChanged reports the
 * chest count each time the list is rebuilt or changed. Queries sum over the chests in list order.
 * Adding repeatedly fills the first chest that is not full, and removal takes from the chests in
 * list order. GemCountChanged is raised only through TriggerGemCountChanged, which Restore also
 * calls.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChestManager : MonoBehaviour
{
    public delegate void ChestNumberChangedHander(int number);
    public delegate void GemCountChangedHander();

    private static ChestManager instance = null;
    private GameObject chests;
    private GameObject chestJewelery;
    /// <summary>
    /// Null until first use. FindCaveChests replaces the whole list, dropping any chest registered
    /// without the tag.
    /// </summary>
    private IList<GameObject> chestsCave;

    public event ChestNumberChangedHander ChestNumberChanged;
    public event GemCountChangedHander GemCountChanged;

    public static ChestManager GetInstance()
    {
        if (instance == null)
        {
            instance = FindObjectOfType(typeof(ChestManager)) as ChestManager;
            if (instance == null)
            {
                Debug.LogError("No ChestManager found!");
            }
        }
        return instance;
    }

    public bool ExistsGem(GEM_TYPE type)
    {
        foreach (GameObject obj in GetAllCaveChests())
        {
            Chest chest = obj.GetComponent<Chest>();
            if (chest.ExistsGemOfType(type))
            {
                return true;
            }
        }
        return false;
    }

    public int AddGems(GEM_TYPE gemType, int count)
    {
        int remaining = count;
        // The first non-full chest is looked up again on each pass. The loop stops when every gem
        // is placed or every chest is full, and it returns the number placed. If 5 are asked and
        // chests A and B add 2 and 1, it returns 3.
        for (GameObject chest = GetNotFullCaveChest(); chest != null && remaining > 0; chest = GetNotFullCaveChest())
        {
            Chest chestComponent = chest.GetComponent<Chest>();
            remaining -= chestComponent.AddGems(gemType, remaining);
        }
        return count - remaining;
    }

    public void RemoveGem(GEM_TYPE type)
    {
        foreach (GameObject obj in GetAllCaveChests())
        {
            Chest chest = obj.GetComponent<Chest>();
            if (chest.ExistsGemOfType(type))
            {
                // Removes only one gem, from the first chest holding that type; nothing happens if
                // no chest holds it.
                chest.RemoveGem(type);
                return;
            }
        }
    }

    public void RemoveGems(GEM_TYPE type, int count)
    {
        if (count <= 0)
        {
            return;
        }
        int remaining = count;
        foreach (GameObject obj in GetAllCaveChests())
        {
            Chest chest = obj.GetComponent<Chest>();
            if (chest.ExistsGemOfType(type))
            {
                // The count each chest returns is subtracted. To remove 4 where A returns 1 and B
                // returns 3, the loop ends after B.
                remaining = remaining - chest.RemoveGems(type, remaining);
            }
            if (remaining <= 0)
            {
                return;
            }
        }
    }

    public int GetNumberOfAllGems()
    {
        int count = 0;
        foreach (GameObject obj in GetAllCaveChests())
        {
            Chest chest = obj.GetComponent<Chest>();
            count += chest.GetNumberOfGemsInChest();
        }
        return count;
    }

    public int GetNumberOfAllGemsOfType(GEM_TYPE type)
    {
        int count = 0;
        foreach (GameObject obj in GetAllCaveChests())
        {
            Chest chest = obj.GetComponent<Chest>();
            count += chest.GetNumberOfGemOfType(type);
        }
        return count;
    }

    public GEM_TYPE[] GetAllGemsByType()
    {
        // The array is sized from the total, then filled chest by chest from per-type counts.
        // Count index i maps to Managers.Gems.gemTypes[i], so counts [2,0,1] yield type 0, type 0,
        // type 2.
        GEM_TYPE[] gems = new GEM_TYPE[GetNumberOfAllGems()];
        int index = 0;
        foreach (GameObject obj in GetAllCaveChests())
        {
            Chest chest = obj.GetComponent<Chest>();
            int[] allChestGems = chest.GetAllGems();
            for (int i = 0; i < allChestGems.Length; i++)
            {
                GEM_TYPE gemType = Managers.Gems.gemTypes[i];
                for (int j = 0; j < allChestGems[i]; j++)
                {
                    gems[index] = gemType;
                    index++;
                }
            }
        }
        return gems;
    }

    public void Restore()
    {
        FindCaveChests();
        TriggerGemCountChanged();
    }

    public void TriggerGemCountChanged()
    {
        if (GemCountChanged != null)
        {
            GemCountChanged();
        }
    }

    /// <summary>
    /// Gives the same sum as GetNumberOfAllGems.
    /// </summary>
    public int GetOverallCollectedGemCount()
    {
        int count = 0;
        foreach (GameObject obj in GetAllCaveChests())
        {
            count += obj.GetComponent<Chest>().GetNumberOfGemsInChest();
        }
        return count;
    }

    public int GetOverallChestsCapacity()
    {
        int count = 0;
        foreach (GameObject obj in GetAllCaveChests())
        {
            count += obj.GetComponent<Chest>().Capacity;
        }
        return count;
    }

    public GameObject Chests
    {
        get 
        {
            if (chests == null)
            {
                // Cached once found. While GameObject.Find returns null, the lookup is retried on
                // the next read.
                chests = GameObject.Find("Chests");
            }
            return chests; 
        }
    }

    public GameObject ChestJewelery
    {
        get
        {
            if (chestJewelery == null)
            {
                chestJewelery = GameObject.Find("JeweleryChest");
            }
            return chestJewelery;
        }
    }

    public IList<GameObject> GetAllCaveChests()
    {
        if (chestsCave == null)
        {
            FindCaveChests();
        }
        return chestsCave;
    }

    public void RegisterCaveChest(GameObject chest)
    {
        if (chestsCave == null)
        {
            FindCaveChests();
        }
        // No duplicates are added, but the event still fires for a chest that was already
        // registered.
        if (!chestsCave.Contains(chest))
        {
            chestsCave.Add(chest);
        }
        // Keeps the chest's local position across reparenting into Chests.
        Vector3 tmp = chest.transform.localPosition;
        chest.transform.parent = Chests.transform;
        chest.transform.localPosition = tmp;

        if (ChestNumberChanged != null)
        {
            ChestNumberChanged(chestsCave.Count);
        }
    }

    public void UnregisterCaveChest(GameObject chest)
    {
        // If the list was never built, nothing happens and the chest keeps its parent.
        if (chestsCave != null)
        {
            chestsCave.Remove(chest);
            chest.transform.parent = null;

            if (ChestNumberChanged != null)
            {
                ChestNumberChanged(chestsCave.Count);
            }
        }

    }

    private void FindCaveChests()
    {
        chestsCave = new List<GameObject>();
        // FindGameObjectsWithTag returns only active objects, so inactive chests are left out.
        foreach (GameObject chest in GameObject.FindGameObjectsWithTag("Chest"))
        {
            chestsCave.Add(chest);
        }
        if (ChestNumberChanged != null)
        {
            ChestNumberChanged(chestsCave.Count);
        }
    }

    public GameObject GetNotFullCaveChest()
    {
        foreach (GameObject chest in GetAllCaveChests())
        {
            if (!chest.GetComponent<Chest>().IsFull())
            {
                return chest;
            }   
        }
        return null;
    }

    public GameObject GetRandomChest()
    {
        if (GetAllCaveChests().Count == 0)
        {
            return null;
        }

        // The integer Random.Range excludes its max, so every chest can be picked.
        int index = Random.Range(0, GetAllCaveChests().Count);
        return GetAllCaveChests()[index];
    }

}
