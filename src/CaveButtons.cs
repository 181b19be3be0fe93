using System.Collections;

/// <summary>
/// Drives the four chapter cave buttons on the map by turning their click and hover triggers on or
/// off.
/// </summary>
public class CaveButtons : UnityEngine.MonoBehaviour
{
	
	public UnityEngine.GameObject caveButton1;
	public UnityEngine.GameObject caveButton2;
	public UnityEngine.GameObject caveButton3;
	public UnityEngine.GameObject caveButton4;
	
	
	private void Start()
	{
		// This waits until Savedata is fully loaded from disc		
		SaveGameManager.instance.CallWhenDoneLoading(LoadingDone);
	}
	
	private void LoadingDone()
	{
		StartCoroutine(LoadingDoneCoroutine());
	}
	
	/// <summary>
	/// Runs after the save data has loaded, so the button state reflects the stored chapter
	/// progress.
	/// </summary>
	private IEnumerator LoadingDoneCoroutine()
	{
		// We wait one frame because the SaveDataContainer Awake method might happen later
		// than this callback.
		yield return 0;
		
		RefreshCaveButtons();
	}
	
	public void DisableButtons()
	{
		DisableCaveButton(caveButton1);
		DisableCaveButton(caveButton2);
		DisableCaveButton(caveButton3);
		DisableCaveButton(caveButton4);
	}
	
	/// <summary>
	/// Turns off both triggers, so the button neither reacts to clicks nor shows hover feedback.
	/// </summary>
	private void DisableCaveButton(UnityEngine.GameObject caveButton)
	{
		caveButton.GetComponent<OnClickTrigger>().deactivated = true;
		caveButton.GetComponent<OnHoverTrigger>().deactivated = true;
	}
	
	/// <summary>
	/// Checks if the player is allowed visit the cave and enabled/disables the trigger
	/// </summary>
	public void RefreshCaveButtons()
	{
		RefreshCaveButton(1, caveButton1);
		RefreshCaveButton(2, caveButton2);
		RefreshCaveButton(3, caveButton3);
		RefreshCaveButton(4, caveButton4);
	}
	
	/// <summary>
	/// A chapter is open while the player is inside it, or when the last cave reached is at or past
	/// this index.
	/// </summary>
	private void RefreshCaveButton(int chapterIndex, UnityEngine.GameObject caveButton)
	{
		var clickTrigger = caveButton.GetComponent<OnClickTrigger>();
		var hoverTrigger = caveButton.GetComponent<OnHoverTrigger>();
		
		var caveReached = SaveDataContainer.Instance.IsInCave(chapterIndex) || SaveDataContainer.Instance.LastCave >= chapterIndex;
		// Hover is switched on before the manual trigger-off so a highlight left over from before
		// is cleared first.
		hoverTrigger.deactivated = false;
		hoverTrigger.SendTriggerOffManually();
		clickTrigger.deactivated = !caveReached;
		hoverTrigger.deactivated = !caveReached;
	}
	
}
