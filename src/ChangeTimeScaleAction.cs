/*
 * Switches the global Time.timeScale between normalValue and changedValue on the on and off
 * signals. The switch is either instant or a GradualFloatChanger ramp applied in Update.
 */
using UnityEngine;

public class ChangeTimeScaleAction : AbstractAction 
{	
	public float changedValue;
	public float normalValue = 1;
	
	public bool changeGradually;
	public float gradualChangeSpeed = 1;

	private GradualFloatChanger floatChanger;
	private bool inProgress;
	
	void Start()
	{
		floatChanger = new GradualFloatChanger();
		floatChanger.GradualChangeSpeed = gradualChangeSpeed;
		floatChanger.RealTime = true;
	}
	
	protected override void DoTriggerOn ()
	{
		if( changeGradually )
		{
			// Example: with normalValue 1 and changedValue 0.2, time slows from 1 to 0.2. The ramp
			// starts at normalValue even if an earlier ramp is still running.
			floatChanger.SetValueGradually( normalValue, changedValue );
			inProgress = true;
		}
		else
		{
			// Time.timeScale is global, so this affects every component that uses scaled time, not
			// just this object.
			Time.timeScale = changedValue;
			inProgress = false;
		}
	}
	
	protected override void DoTriggerOff ()
	{
		if( changeGradually )
		{
			floatChanger.SetValueGradually( changedValue, normalValue );
			inProgress = true;
		}
		else
		{
			Time.timeScale = normalValue;
			inProgress = false;
		}
	}
	
	void Update()
	{
		if( inProgress )
		{
			// The ramp runs on real time, so it keeps its pace whatever time scale it sets.
			floatChanger.Update( Time.deltaTime );
			Time.timeScale = floatChanger.ActualValue;
			// Stops the per-frame writes once the changer reports that its ramp has finished.
			inProgress = floatChanger.InProgress;
		}
	}
}
