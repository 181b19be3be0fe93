using UnityEngine;

public class SavePassScript : MonoBehaviour {

	[HideInInspector]
	public bool passed = false;
	
	public PlayMakerFSM fsm;
	
	public string passedAlreadyEvent = "ALREADY_PASSED";
	public string notPassedYetEvent = "NOT_PASSED_YET";
	
#region Public methods
	
	/// <summary>
	/// Checks if it was already called and triggers a FSM Event
	/// </summary>
	public void CheckPassed()
	{
		// The FSM event waits until the save game has finished loading, so passed is read after
		// the loaded data applies.
		SaveGameManager.instance.CallWhenDoneLoading(LoadDone);
	}
	
	public void Pass()
	{
		passed = true;
	}
	
	public void Reset()
	{
		passed = false;
	}
	
#endregion
	
#region Internal methods
	
	private void LoadDone()
	{
		fsm.Fsm.Event(passed ? passedAlreadyEvent : notPassedYetEvent);
	}
	
	
#endregion
}
