/*
 * PlayMaker action that sets a UI control's controlIsEnabled on entering the state and can restore
 * the earlier value on exit.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("BrivaVia")]
	public class EnableUIControl : FsmStateAction
	{
		[RequiredField]
		public AutoSpriteControlBase control;
		public bool enable = true;
		public bool resetOnExit = false;
		private bool originalValue;

		public override void OnEnter()
		{
			// The previous value is captured on every entry, so resetOnExit restores what the
			// control had just before this state.
			originalValue = control.controlIsEnabled;
			control.controlIsEnabled = enable;
			Finish();
		}

		public override void OnExit()
		{
			if (resetOnExit) {
				control.controlIsEnabled = originalValue;
			}
		}

		public override void Reset()
		{
			control = null;
			enable = true;
			resetOnExit = false;
		}
	}
}
