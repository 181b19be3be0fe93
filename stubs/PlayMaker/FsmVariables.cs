// Stand-in for PlayMaker's variables: the FSM's store by name (FsmVariables) and the variable types that actions
// and scripts hold (FsmFloat, FsmInt, FsmBool, FsmVector3, FsmGameObject), FsmOwnerDefault and FsmEvent.
// An action field with UseVariable and a Name is bound to the store's variable of that name when its state is added.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace HutongGames.PlayMaker
{
	[Serializable]
	public class FsmVariables
	{
		[SerializeField]
		private List<NamedVariable> variables = new List<NamedVariable>();

		public FsmFloat GetFsmFloat(string name) { return (FsmFloat)Get(name, typeof(FsmFloat)); }

		public FsmInt GetFsmInt(string name) { return (FsmInt)Get(name, typeof(FsmInt)); }

		public FsmBool GetFsmBool(string name) { return (FsmBool)Get(name, typeof(FsmBool)); }

		public FsmVector3 GetFsmVector3(string name) { return (FsmVector3)Get(name, typeof(FsmVector3)); }

		public FsmGameObject GetFsmGameObject(string name) { return (FsmGameObject)Get(name, typeof(FsmGameObject)); }

		/// <summary>The variable of that name and type; the first ask declares it.</summary>
		internal NamedVariable Get(string name, Type type)
		{
			foreach (NamedVariable v in variables)
			{
				if (v.Name == name && v.GetType() == type) return v;
			}
			NamedVariable made = (NamedVariable)Activator.CreateInstance(type);
			made.Name = name;
			made.UseVariable = true;
			variables.Add(made);
			return made;
		}
	}

	[Serializable]
	public abstract class NamedVariable
	{
		[SerializeField]
		private string name = "";
		[SerializeField]
		private bool useVariable;

		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		public bool UseVariable
		{
			get { return useVariable; }
			set { useVariable = value; }
		}

		/// <summary>Set to use a variable but given none.</summary>
		public bool IsNone
		{
			get { return useVariable && string.IsNullOrEmpty(name); }
		}

		internal NamedVariable Copy()
		{
			return (NamedVariable)MemberwiseClone();
		}
	}

	/// <summary>A variable holding one value of its type.</summary>
	[Serializable]
	public abstract class NamedVariable<T> : NamedVariable
	{
		[SerializeField]
		private T value;

		public T Value { get { return value; } set { this.value = value; } }
	}

	[Serializable]
	public class FsmFloat : NamedVariable<float>
	{
		public static implicit operator FsmFloat(float value) { return new FsmFloat { Value = value }; }
	}

	[Serializable]
	public class FsmInt : NamedVariable<int>
	{
		public static implicit operator FsmInt(int value) { return new FsmInt { Value = value }; }
	}

	[Serializable]
	public class FsmBool : NamedVariable<bool>
	{
		public static implicit operator FsmBool(bool value) { return new FsmBool { Value = value }; }
	}

	[Serializable]
	public class FsmVector3 : NamedVariable<Vector3>
	{
		public static implicit operator FsmVector3(Vector3 value) { return new FsmVector3 { Value = value }; }
	}

	[Serializable]
	public class FsmGameObject : NamedVariable<GameObject>
	{
		public static implicit operator FsmGameObject(GameObject value) { return new FsmGameObject { Value = value }; }
	}

	public enum OwnerDefaultOption
	{
		UseOwner,
		SpecifyGameObject
	}

	/// <summary>The FSM's own object, or a given one.</summary>
	[Serializable]
	public class FsmOwnerDefault
	{
		public OwnerDefaultOption OwnerOption;
		public FsmGameObject GameObject;
	}

	[Serializable]
	public class FsmEvent
	{
		[SerializeField]
		private string name;

		/// <summary>The host's part: an event as the scene names it.</summary>
		public FsmEvent(string name)
		{
			this.name = name;
		}

		public string Name
		{
			get { return name; }
		}
	}
}
