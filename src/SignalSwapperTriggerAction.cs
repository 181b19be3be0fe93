/*
 * Turns repeated signals of one kind into alternating on and off outputs; the other input kind is
 * ignored.
 */
using UnityEngine;

public class SignalSwapperTriggerAction : AbstractTriggerTransformingAction {
	
	public bool swapOnSignal = true;
	public bool swapFirst = false;
	private bool nextSignalOn;
	
	void Start()
	{
		// For on input, swapFirst false gives on, off, on… and swapFirst true starts with off. For
		// off input, swapFirst false starts with off and true starts with on.
		if(swapOnSignal)
		{
			if(swapFirst)
			{
				nextSignalOn = false;
			}else{
				nextSignalOn = true;	
			}
		}else
		{
			if(swapFirst)
			{
				nextSignalOn = true;
			}else{
				nextSignalOn = false;	
			}
		}
	}
	
	protected override void DoTriggerOn ()
	{
		if(swapOnSignal)
		{
			if(nextSignalOn)
			{
				SendTriggerOn();	
			}else
			{
				SendTriggerOff();
			}
			nextSignalOn = !nextSignalOn;
		}
	}
	protected override void DoTriggerOff ()
	{
		if(!swapOnSignal)
		{
			if(nextSignalOn)
			{
				SendTriggerOn();	
			}else
			{
				SendTriggerOff();
			}
			nextSignalOn = !nextSignalOn;
		}
	}
}
