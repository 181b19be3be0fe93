/*
 * PlayMaker action that logs a message and quits the application as soon as its state is entered.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("BrivaVia")]
	public class ApplicationQuitAction: FsmStateAction
	{
		public override void OnEnter()
		{
			Debug.Log ("Quitting");
			// Application.Quit has no effect inside the Unity editor, so only the log appears
			// there.
			Application.Quit();
			Finish();
		}

		public override void OnExit()
		{
		}

		public override void Reset()
		{
		}
	}
}
