/*
 * Lets through only the first numberOfOnSignalsToPass on signals and the first
 * numberOfOffSignalsToPass off signals, sending them again under outgoingTriggerID. This class
 * never resets the counters.
 */
using UnityEngine;

public class FirstXSignalsFilterTriggerAction : AbstractTriggerTransformingAction 
{		
	public int numberOfOnSignalsToPass = 1;
	/// <summary>
	/// Defaults to zero, so every off signal is blocked unless this is configured.
	/// </summary>
	public int numberOfOffSignalsToPass;
	[HideInInspector]
	public int alreadyPassedOn;
	[HideInInspector]
	public int alreadyPassedOff;

	protected override void DoTriggerOn()
	{
		if( alreadyPassedOn < numberOfOnSignalsToPass )
		{
			alreadyPassedOn++;
			SendTriggerOn();
		}
	}
	
	protected override void DoTriggerOff()
	{
		if( alreadyPassedOff < numberOfOffSignalsToPass )
		{
			alreadyPassedOff++;
			SendTriggerOff();
		}
	}	
}
