using HutongGames.PlayMaker;
using UnityEngine;

namespace Game.Tests
{
	/// <summary>PlayMaker's own Send Message action, as the scenes' FSMs used it to call the game's scripts: sends the
	/// message to the target (the FSM's owner when none) and finishes.</summary>
	public class SendMessageAction : FsmStateAction
	{
		public GameObject target;
		public string method;

		public SendMessageAction(string method, GameObject target = null)
		{
			this.method = method;
			this.target = target;
		}

		public override void OnEnter()
		{
			(target != null ? target : Owner).SendMessage(method);
			Finish();
		}
	}

	/// <summary>PlayMaker's own Wait action: finishes after time seconds (a float, or the FSM's variable of that
	/// name).</summary>
	public class WaitAction : FsmStateAction
	{
		public FsmFloat time;
		private float left;

		public WaitAction(string variable)
		{
			time = new FsmFloat { Name = variable, UseVariable = true };
		}

		public WaitAction(float seconds)
		{
			time = seconds;
		}

		public override void OnEnter()
		{
			left = time.Value;
		}

		public override void OnUpdate()
		{
			left -= Time.deltaTime;
			if (left <= 0f)
			{
				Finish();
			}
		}
	}
}
