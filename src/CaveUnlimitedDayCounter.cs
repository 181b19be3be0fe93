/*
 * Shows how many days have passed in one cave as text. It refreshes after save data loads and
 * whenever the unlimited map reports a change to that cave.
 */
using UnityEngine;

public class CaveUnlimitedDayCounter : MonoBehaviour
{
	public SpriteText numberText;
	public int caveIndex;
	
	void Start()
	{
		MapUnlimitedManager.Instance.CaveChangedEvent += CaveChanged;
		
		// This waits until Savedata is fully loaded from disc		
		SaveGameManager.instance.CallWhenDoneLoading(Refresh);
	}
	
	private void CaveChanged(int index)
	{
		if (index == caveIndex)
		{
			Refresh();
		}
	}
	
	public void Refresh()
	{
		numberText.Text = "" + SaveDataContainer.Instance.DaysElapsedInCave(caveIndex); 
	}
}
