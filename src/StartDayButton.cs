/*
 * Checks food and chest space before the day starts. Low food, when a rack can still take more,
 * brings up a warning first. Crowded chests bring up the chest warning only if food is fine. OK on
 * either warning still starts the day, Cancel only closes it, and leaving the cave closes the
 * chest warning.
 */
using UnityEngine;

public class StartDayButton : MonoBehaviour
{
	public GameObject lowFoodWarning;
	private GameObject warning;
	public GameObject fullChestsWarning;
	private GameObject chestsWarning;

	public int lowLevelMin = 4;
	public int lowLevelPerDragon = 1;
	public float chestsPercentageFullness = 0.8f;
	public float minimumRoomForGems = 10;
	
	public void OnClick()
	{
		// get data
		int globalFoodLevel 			= Managers.Food.GetOverallFoodCount();
		bool hasRoomInRack 				= (Managers.Food.GetNotFullFoodRack() != null);
		int totalGems 					= Managers.Objects.ChestManager.GetNumberOfAllGems();
		int totalChestsMaxCapacity 		= Managers.Objects.ChestManager.GetOverallChestsCapacity();
		// With zero capacity and no gems, the float division gives NaN and the ratio test fails.
		// The remaining room of 0 is still below minimumRoomForGems, so the chest warning shows.
		float chestsRelFullness			= ((float)totalGems)/((float)totalChestsMaxCapacity);
		
		// The threshold is the larger of lowLevelMin and lowLevelPerDragon times the dragon count.
		// With the defaults and 6 dragons it is 6, so 6 food triggers the warning and 7 does not.
		if(hasRoomInRack && (globalFoodLevel <= lowLevelMin || globalFoodLevel <= lowLevelPerDragon*Managers.Objects.DragonManager.GetAllDragons().Count)) 
		{
			ShowWarning();
		}
		else if (chestsRelFullness >= chestsPercentageFullness || (totalChestsMaxCapacity - totalGems) < minimumRoomForGems)
		{
			ShowChestsWarning();
		}
		else
		{
			Managers.Objects.CaveGameManager.StartDay();
		}
	}
	
	/// <summary>
	/// Any existing warning is destroyed first, so only one is open. It is placed beside the button
	/// under the same parent, and its OK and Cancel buttons are wired by child name: "board",
	/// "OKButton", "CancelButton".
	/// </summary>
	private void ShowWarning()
	{
		if (warning != null)
		{
			Destroy(warning);
		}
		
		warning = (GameObject) Instantiate(lowFoodWarning);
		warning.transform.parent = this.transform.parent;
		warning.transform.position = Vector3.zero;
		
		Transform board = warning.transform.FindChild("board");
		
		GameObject ok = board.FindChild("OKButton").gameObject;
		GameObject cancel = board.FindChild("CancelButton").gameObject;
		
		ok.GetComponent<ObjectClickedScript>().ObjectClicked += OKClicked;
		cancel.GetComponent<ObjectClickedScript>().ObjectClicked += CancelClicked;
		
		ok.GetComponent<UIButton>().soundOnClick = Managers.Audio.ButtonClick;
		ok.GetComponent<UIButton>().soundOnOver = Managers.Audio.ButtonHover;
		
		cancel.GetComponent<UIButton>().soundOnClick = Managers.Audio.ButtonClick;
		cancel.GetComponent<UIButton>().soundOnOver = Managers.Audio.ButtonHover;
	}
	
	private void OKClicked()
	{
		Destroy(warning);
		
		Managers.Objects.CaveGameManager.StartDay();
	}
	
	private void CancelClicked()
	{
		Destroy(warning);
	}

	private void ShowChestsWarning()
	{
		if (chestsWarning != null)
		{
			Destroy(chestsWarning);
		}
		
		chestsWarning = (GameObject) Instantiate(fullChestsWarning);
		chestsWarning.transform.parent = this.transform.parent;
		chestsWarning.transform.position = Vector3.zero;
		
		Transform board = chestsWarning.transform.FindChild("board");
		
		GameObject ok = board.FindChild("OKButton").gameObject;
		GameObject cancel = board.FindChild("CancelButton").gameObject;
		
		ok.GetComponent<ObjectClickedScript>().ObjectClicked += OKClickedChest;
		cancel.GetComponent<ObjectClickedScript>().ObjectClicked += CancelClickedChest;
		// Subscribing to the cave/jewelery swap lets a switch away from the cave close this
		// warning through Swap.
		Managers.Objects.CaveJewelerySwapManager.Swap += Swap;
		
		ok.GetComponent<UIButton>().soundOnClick = Managers.Audio.ButtonClick;
		ok.GetComponent<UIButton>().soundOnOver = Managers.Audio.ButtonHover;
		
		cancel.GetComponent<UIButton>().soundOnClick = Managers.Audio.ButtonClick;
		cancel.GetComponent<UIButton>().soundOnOver = Managers.Audio.ButtonHover;
	}

	private void OKClickedChest()
	{
		Destroy(chestsWarning);
		
		Managers.Objects.CaveGameManager.StartDay();
	}
	
	private void CancelClickedChest()
	{
		Destroy(chestsWarning);
	}

	/// <summary>
	/// Only a swap away from the cave (toCave false) closes the chest warning.
	/// </summary>
	private void Swap(bool toCave) {
		if ( ! toCave) {
			CancelClickedChest();
		}
	}
}
