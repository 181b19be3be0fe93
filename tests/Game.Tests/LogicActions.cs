using HutongGames.PlayMaker;

namespace Game.Tests
{
	/// <summary>PlayMaker's own Int Add action: adds a number to the FSM's int variable and finishes.</summary>
	public class IntAddAction : FsmStateAction
	{
		public FsmInt variable;
		public int add;

		public IntAddAction(string variable, int add)
		{
			this.variable = new FsmInt { Name = variable, UseVariable = true };
			this.add = add;
		}

		public override void OnEnter()
		{
			variable.Value += add;
			Finish();
		}
	}

	/// <summary>PlayMaker's own Set Int Value action: gives the FSM's int variable another one's value and finishes.</summary>
	public class SetIntValueAction : FsmStateAction
	{
		public FsmInt variable;
		public FsmInt value;

		public SetIntValueAction(string variable, string value)
		{
			this.variable = new FsmInt { Name = variable, UseVariable = true };
			this.value = new FsmInt { Name = value, UseVariable = true };
		}

		public override void OnEnter()
		{
			variable.Value = value.Value;
			Finish();
		}
	}

	/// <summary>PlayMaker's own Int Compare action: compares the FSM's int variable with a number and sends the event
	/// named for equal, less or greater (none when null).</summary>
	public class IntCompareAction : FsmStateAction
	{
		public FsmInt integer1;
		public int integer2;
		public string equal;
		public string less;
		public string greater;

		public IntCompareAction(string variable, int integer2, string equal, string less, string greater)
		{
			integer1 = new FsmInt { Name = variable, UseVariable = true };
			this.integer2 = integer2;
			this.equal = equal;
			this.less = less;
			this.greater = greater;
		}

		public override void OnEnter()
		{
			string sent = integer1.Value == integer2 ? equal : integer1.Value < integer2 ? less : greater;
			Finish();
			if (sent != null)
			{
				Fsm.Event(sent);
			}
		}
	}

	/// <summary>PlayMaker's own Bool Test action: sends isTrue or isFalse after the FSM's bool variable.</summary>
	public class BoolTestAction : FsmStateAction
	{
		public FsmBool boolVariable;
		public string isTrue;
		public string isFalse;

		public BoolTestAction(string variable, string isTrue, string isFalse)
		{
			boolVariable = new FsmBool { Name = variable, UseVariable = true };
			this.isTrue = isTrue;
			this.isFalse = isFalse;
		}

		public override void OnEnter()
		{
			Finish();
			Fsm.Event(boolVariable.Value ? isTrue : isFalse);
		}
	}
}
