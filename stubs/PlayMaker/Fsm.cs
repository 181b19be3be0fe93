// Stand-in for PlayMaker's Fsm: named states, each running a list of actions, and transitions from a state on an
// event name. An event follows the active state's transition: OnExit on the old state's actions, OnEnter on the
// new one's, then OnUpdate every frame until each calls Finish; when all have finished the FSM gets FINISHED.
// Every event sent is kept, in order, for the host to read. Disabling the component resets the FSM (PlayMaker's
// default), so a pooled object starts over when it is spawned again. Instantiate copies states, transitions and variables;
// the actions (PlayMaker's own serialization) are copied here, from the FSM the copy was made from.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace HutongGames.PlayMaker
{
	[Serializable]
	public class Fsm
	{
		/// <summary>Kept by reference through Instantiate, so a copy finds the FSM it was made from.</summary>
		private sealed class Origin : UnityEngine.Object
		{
			public Fsm fsm;
		}

		[SerializeField]
		private List<FsmState> states = new List<FsmState>();
		[SerializeField]
		private FsmVariables variables = new FsmVariables();
		[SerializeField]
		private string startState;
		[SerializeField]
		private Origin origin;

		private MonoBehaviour owner;
		private FsmState active;
		private bool started;
		private bool stopped;
		private bool finishedSent;
		private readonly List<string> eventsSent = new List<string>();

		public Fsm()
		{
			origin = new Origin();
			origin.fsm = this;
		}

		public GameObject GameObject
		{
			get { return owner != null ? owner.gameObject : null; }
		}

		internal FsmVariables Variables
		{
			get { return variables; }
		}

		/// <summary>The host's part: the active state's name, or null before the FSM starts.</summary>
		public string ActiveStateName
		{
			get { return active != null ? active.Name : null; }
		}

		/// <summary>The host's part: every event sent to this FSM, in order.</summary>
		public List<string> EventsSent
		{
			get { return eventsSent; }
		}

		/// <summary>The host's part (the scene's graph): the state entered at start; the first state added if unset.</summary>
		public string StartState
		{
			get { return startState; }
			set { startState = value; }
		}

		/// <summary>The host's part (the scene's graph): adds a state running these actions in order.</summary>
		public FsmState AddState(string name, params FsmStateAction[] actions)
		{
			FsmState state = new FsmState(name);
			foreach (FsmStateAction action in actions)
			{
				state.actions.Add(Prepare(action, false));
			}
			states.Add(state);
			if (startState == null) startState = name;
			return state;
		}

		/// <summary>The host's part: the state of that name, or null.</summary>
		public FsmState GetState(string name)
		{
			foreach (FsmState state in states)
			{
				if (state.Name == name) return state;
			}
			return null;
		}

		public void Event(FsmEvent fsmEvent)
		{
			if (fsmEvent != null) Event(fsmEvent.Name);
		}

		public void Event(string eventName)
		{
			eventsSent.Add(eventName);
			Start();
			Follow(eventName);
		}

		public GameObject GetOwnerDefaultTarget(FsmOwnerDefault ownerDefault)
		{
			if (ownerDefault == null) return null;
			if (ownerDefault.OwnerOption == OwnerDefaultOption.UseOwner) return GameObject;
			return ownerDefault.GameObject != null ? ownerDefault.GameObject.Value : null;
		}

		internal void Init(MonoBehaviour component)
		{
			if (owner == component) return;
			owner = component;
			if (origin.fsm != this)
			{
				for (int i = 0; i < states.Count; i++)
				{
					List<FsmStateAction> from = origin.fsm.states[i].actions, to = states[i].actions;
					for (int j = 0; j < from.Count; j++)
					{
						to[j] = Prepare(from[j].Copy(), true);
					}
				}
				origin = new Origin();
				origin.fsm = this;
			}
		}

		/// <summary>Wakes the actions and enters the start state, once there are states.</summary>
		internal void Start()
		{
			if (started || stopped || states.Count == 0) return;
			started = true;
			foreach (FsmState state in states)
			{
				foreach (FsmStateAction action in state.actions)
				{
					action.Awake();
				}
			}
			FsmState first = GetState(startState);
			if (first != null) Enter(first);
		}

		/// <summary>As PlayMaker resets an FSM whose component is disabled: the active state is left, and the next
		/// start enters the start state again.</summary>
		internal void Stop()
		{
			started = false;
			stopped = true;
			Exit();
		}

		internal void Restart()
		{
			stopped = false;
			Start();
		}

		internal void Update()
		{
			FsmState state = active;
			if (state == null) return;
			foreach (FsmStateAction action in state.actions)
			{
				if (action.Finished) continue;
				action.OnUpdate();
				if (active != state) return;
			}
			CheckFinished(state);
		}

		private void Follow(string eventName)
		{
			if (active == null) return;
			foreach (FsmTransition transition in active.transitions)
			{
				if (transition.eventName != eventName) continue;
				FsmState target = GetState(transition.toState);
				if (target == null)
				{
					Debug.LogError("FSM has no state " + transition.toState);
					return;
				}
				Exit();
				Enter(target);
				return;
			}
		}

		/// <summary>Leaves the active state: no state is active while its actions get OnExit.</summary>
		private void Exit()
		{
			FsmState old = active;
			active = null;
			if (old == null) return;
			foreach (FsmStateAction action in old.actions)
			{
				action.OnExit();
			}
		}

		private void Enter(FsmState state)
		{
			active = state;
			finishedSent = false;
			foreach (FsmStateAction action in state.actions)
			{
				action.Entering();
			}
			foreach (FsmStateAction action in state.actions)
			{
				action.OnEnter();
				if (active != state) return;
			}
			CheckFinished(state);
		}

		private void CheckFinished(FsmState state)
		{
			if (active != state || finishedSent) return;
			foreach (FsmStateAction action in state.actions)
			{
				if (!action.Finished) return;
			}
			finishedSent = true;
			Follow("FINISHED");
		}

		/// <summary>
		/// Ties an action to this FSM. As Unity's serializer would, empty variable fields get a fresh value; fields
		/// naming a variable get the store's variable; a copy's own values are copied so it shares none.
		/// </summary>
		private FsmStateAction Prepare(FsmStateAction action, bool copy)
		{
			action.Attach(this);
			foreach (FieldInfo f in action.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				if (typeof(NamedVariable).IsAssignableFrom(f.FieldType))
				{
					f.SetValue(action, Resolve((NamedVariable)f.GetValue(action), f.FieldType, copy));
				}
				else if (f.FieldType == typeof(FsmOwnerDefault))
				{
					FsmOwnerDefault o = (FsmOwnerDefault)f.GetValue(action);
					if (o == null || copy)
					{
						FsmOwnerDefault fresh = new FsmOwnerDefault();
						if (o != null)
						{
							fresh.OwnerOption = o.OwnerOption;
							fresh.GameObject = o.GameObject;
						}
						o = fresh;
					}
					o.GameObject = (FsmGameObject)Resolve(o.GameObject, typeof(FsmGameObject), copy);
					f.SetValue(action, o);
				}
			}
			return action;
		}

		private NamedVariable Resolve(NamedVariable v, Type type, bool copy)
		{
			if (v == null) return (NamedVariable)Activator.CreateInstance(type);
			if (v.UseVariable && !string.IsNullOrEmpty(v.Name)) return variables.Get(v.Name, type);
			return copy ? v.Copy() : v;
		}
	}

	[Serializable]
	public class FsmState
	{
		[SerializeField]
		private string name;
		[SerializeField]
		internal List<FsmTransition> transitions = new List<FsmTransition>();
		[SerializeField]
		internal List<FsmStateAction> actions = new List<FsmStateAction>();

		public FsmState() { }

		internal FsmState(string name)
		{
			this.name = name;
		}

		public string Name
		{
			get { return name; }
		}

		/// <summary>The host's part: the actions as this FSM runs them (copies, on an instantiated object).</summary>
		public FsmStateAction[] Actions
		{
			get { return actions.ToArray(); }
		}

		/// <summary>The host's part (the scene's graph): on eventName, go to the state toState.</summary>
		public FsmState AddTransition(string eventName, string toState)
		{
			FsmTransition transition = new FsmTransition();
			transition.eventName = eventName;
			transition.toState = toState;
			transitions.Add(transition);
			return this;
		}
	}

	[Serializable]
	public class FsmTransition
	{
		[SerializeField]
		internal string eventName;
		[SerializeField]
		internal string toState;
	}
}
