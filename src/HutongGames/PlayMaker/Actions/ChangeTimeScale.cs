/*
 * PlayMaker action that changes Time.timeScale, either at once or through a GradualFloatChanger
 * stepped each frame. It can put normalValue back when the state is left.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("BrivaVia")]
	public class ChangeTimeScale : FsmStateAction
	{
		public float normalValue = 1f;
		public float changedValue = 0;
		public bool changeGradually = false;
		public float gradualChangeSpeed = 1;

		
		private GradualFloatChanger floatChanger;
		private bool inProgress;
		public bool resetOnExit = false;

		public override void OnEnter()
		{
			// A fresh changer on each entry drops any progress left from an earlier visit to the
			// state.
			floatChanger = new GradualFloatChanger();
			floatChanger.RealTime = true;
			floatChanger.GradualChangeSpeed = gradualChangeSpeed;
			
			if (changeGradually) {
				// The changer gets normalValue and changedValue; OnUpdate then copies its
				// ActualValue into Time.timeScale until it is no longer in progress.
				floatChanger.SetValueGradually(normalValue, changedValue);
				inProgress = true;
			} else {
				Time.timeScale = changedValue;
				inProgress = false;
				Finish();
			}
		}

		public override void OnExit()
		{
			if (resetOnExit) {
				// Clearing inProgress also stops an unfinished gradual change, since OnUpdate only
				// steps while it is set.
				Time.timeScale = normalValue;
				inProgress = false;
			}
		}

		public override void OnUpdate()
		{
			if (inProgress) {
				floatChanger.Update(Time.deltaTime);
				Time.timeScale = floatChanger.ActualValue;
				
				inProgress = floatChanger.InProgress;
				if (!inProgress) {
					Finish();
				}
			}
		}

		public override void Reset()
		{
			normalValue = 1;
			changedValue = 0;
			changeGradually = false;
			gradualChangeSpeed = 1;
			inProgress = false;
		}
	}
}
