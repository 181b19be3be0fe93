/*
 * Shows how many days have passed in one cave as text. It refreshes once save data has loaded and
 * again whenever the free map reports that this cave changed.
 */
using UnityEngine;

public class CaveDayCounter : MonoBehaviour
{
	public SpriteText numberText;
	public int caveIndex;
	
	void Start()
	{
		MapFreeManager.Instance.CaveChangedEvent += CaveChanged;
		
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
