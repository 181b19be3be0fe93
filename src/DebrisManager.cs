using UnityEngine;

/// <summary>
/// Hands out removal times to the rubble piles of the cave: each pile cleared makes the next one
/// take longer.
/// </summary>
public class DebrisManager : MonoBehaviour
{
	private static DebrisManager instance = null;

	/// <summary>
	/// Unscaled seconds to remove a pile, indexed by the number of piles already cleared in this
	/// cave. Past the end of the table the last entry is used.
	/// </summary>
	public float[] debrisTimes = new float[] { 60, 90, 120, 180, 240 };

	/// <summary>
	/// Found lazily and cached. Logs an error and returns null when the scene has none.
	/// </summary>
	public static DebrisManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType(typeof(DebrisManager)) as DebrisManager;
				if (instance == null)
				{
					Debug.LogError("No DebrisManager found!");
				}
			}
			return instance;
		}
	}

	/// <summary>
	/// Gives the pile its time from the table. TimeToRemove's setter applies the difficulty.
	/// </summary>
	public void SetDebrisTime(Debris debris)
	{
		int index = Mathf.Clamp(NumberOfRemovedDebrises(), 0, debrisTimes.Length - 1);
		debris.TimeToRemove = debrisTimes[index];
	}

	/// <summary>
	/// Cleared piles are deactivated, so inactive ones are searched too.
	/// </summary>
	private int NumberOfRemovedDebrises()
	{
		int removed = 0;
		foreach (Debris debris in Managers.Objects.Debrises.GetComponentsInChildren<Debris>(true))
		{
			if (debris.alreadyRemoved)
			{
				removed++;
			}
		}
		return removed;
	}
}
