using UnityEngine;

/// <summary>
/// Invoke a method like Script.Invoke(MethodName, delay) when Trigger is On or Off
/// </summary>
public class InvokeMethodAction : AbstractAction
{
	// Script where the methodName is placed and the method name
	public MonoBehaviour OnScript;
	public string OnMethodName;
	public float OnDelay;

	/// <summary>
	/// Off does nothing unless OffInvoke is set; On is enabled by default.
	/// </summary>
	public bool OffInvoke;
	public MonoBehaviour OffScript;
	public string OffMethodName;
	public float OffDelay;

	public bool OnInvoke = true;

	protected override void DoTriggerOn ()
	{
		// Invoke runs the method named here on OnScript after OnDelay seconds; the name is matched
		// at run time.
		if( OnInvoke )
			OnScript.Invoke(OnMethodName, OnDelay);
	}
	
	protected override void DoTriggerOff ()
	{
		if( OffInvoke )
			OffScript.Invoke(OffMethodName, OffDelay);
	}
}
