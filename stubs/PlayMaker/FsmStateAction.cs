// Stand-in for PlayMaker's FsmStateAction, the base of every action a state runs, and for the attributes that
// describe actions in PlayMaker's editor (ActionCategory, Tooltip, RequiredField, CheckForComponent).
using System;
using UnityEngine;

namespace HutongGames.PlayMaker
{
	public abstract class FsmStateAction
	{
		private Fsm fsm;
		private bool finished;

		public Fsm Fsm
		{
			get { return fsm; }
		}

		public GameObject Owner
		{
			get { return fsm != null ? fsm.GameObject : null; }
		}

		/// <summary>The host's part: whether the action has called Finish since its state was entered.</summary>
		public bool Finished
		{
			get { return finished; }
		}

		/// <summary>Stops OnUpdate; once every action of the state has finished, the FSM gets FINISHED.</summary>
		public void Finish()
		{
			finished = true;
		}

		public void LogError(string text)
		{
			Debug.LogError((fsm != null ? fsm.ActiveStateName : "") + " : " + GetType().Name + " : " + text);
		}

		public virtual void Reset() { }

		public virtual void Awake() { }

		public virtual void OnEnter() { }

		public virtual void OnExit() { }

		public virtual void OnUpdate() { }

		internal void Attach(Fsm owner)
		{
			fsm = owner;
		}

		internal void Entering()
		{
			finished = false;
		}

		internal FsmStateAction Copy()
		{
			FsmStateAction copy = (FsmStateAction)MemberwiseClone();
			copy.fsm = null;
			copy.finished = false;
			return copy;
		}
	}

	public sealed class ActionCategoryAttribute : Attribute
	{
		public readonly string Category;

		public ActionCategoryAttribute(string category)
		{
			Category = category;
		}
	}

	public sealed class TooltipAttribute : Attribute
	{
		public readonly string Text;

		public TooltipAttribute(string text)
		{
			Text = text;
		}
	}

	public sealed class RequiredFieldAttribute : Attribute { }

	public sealed class CheckForComponentAttribute : Attribute
	{
		public readonly Type Type;

		public CheckForComponentAttribute(Type type)
		{
			Type = type;
		}
	}
}
