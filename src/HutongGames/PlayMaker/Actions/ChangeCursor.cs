/*
 * PlayMaker action that swaps the custom cursor through CursorManager when its state is entered
 * and again when it is left. Each of the two switches can be turned off.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("BrivaVia")]
	public class ChangeCursor : FsmStateAction
	{
		[Tooltip("Which cursor should be used on entering state with this action?")]
		public GameObject OnEnterCursorPrefab;
		[Tooltip("Which cursor should be used on exiting state with this action?")]
		public GameObject OnExitCursorPrefab;
		[Tooltip("Should the cursor be changed on entering state with this action?")]
		public bool ChangeOnEnter = true;
		[Tooltip("Should the cursor be changed on exiting state with this action?")]
		public bool ChangeOnExit = true;


		public override void OnEnter()
		{
			if(ChangeOnEnter) {
				CursorManager.Instance.ShowCustomCursor(OnEnterCursorPrefab);
			}

			// Finishing here only ends this action's work; the cursor for leaving the state is
			// applied in OnExit.
			Finish();
		}

		public override void OnExit()
		{
			// With ChangeOnExit false, whatever cursor was shown last stays in place.
			if(ChangeOnExit) {
				CursorManager.Instance.ShowCustomCursor(OnExitCursorPrefab);
			}
		}

		public override void Reset()
		{
			// Reset turns both switches on and clears both prefabs.
			ChangeOnEnter = true;
			ChangeOnExit = true;
			
			OnEnterCursorPrefab = null;
			OnExitCursorPrefab = null;
		}
	}
}
