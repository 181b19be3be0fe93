/*
 * Swaps the custom cursor through the cursor manager: on shows OnCursorPrefab and off shows
 * OffCursorPrefab, each only while its flag is set.
 */
using UnityEngine;

public class ChangeCursorAction : AbstractAction {
	
	public GameObject OnCursorPrefab;
	public GameObject OffCursorPrefab;
	public bool OnChange = true;
	public bool OffChange = true;
	
	protected override void DoTriggerOn ()
	{
		if(OnChange)
		{
			CursorManager.Instance.ShowCustomCursor(OnCursorPrefab);
		}
	}
	protected override void DoTriggerOff ()
	{
		if(OffChange)
		{
			CursorManager.Instance.ShowCustomCursor(OffCursorPrefab);
		}
	}
}
