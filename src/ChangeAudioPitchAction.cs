/*
 * Sets the pitch of every listed AudioSource to changedValue on the on signal and back to
 * normalValue on the off signal. The change happens either at once or as a ramp that a
 * GradualFloatChanger drives in Update each frame.
 */
using UnityEngine;

public class ChangeAudioPitchAction : AbstractAction 
{	
	public float changedValue;
	public float normalValue = 1;
	public bool changeGradually;
	public float gradualChangeSpeed = 1;
	public AudioSource[] audioSources;
	private GradualFloatChanger floatChanger;
	private bool inProgress;
	
	void Start()
	{
		floatChanger = new GradualFloatChanger();
		floatChanger.GradualChangeSpeed = gradualChangeSpeed;
	}
	
	protected override void DoTriggerOn ()
	{
		if( changeGradually )
		{
			// The ramp always starts from normalValue, not from the current pitch, so reversing a
			// ramp partway through first jumps the pitch back.
			floatChanger.SetValueGradually( normalValue, changedValue );
			// Only an instant change clears inProgress, so after a ramp ends Update keeps writing
			// the changer's final value every frame.
			inProgress = true;
		}
		else
		{
			SetPitch( changedValue );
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
			SetPitch( normalValue );
			inProgress = false;
		}
	}
	
	void Update()
	{
		if( inProgress )
		{
			floatChanger.Update( Time.deltaTime );
			SetPitch( floatChanger.ActualValue );
		}
	}

	private void SetPitch(float pitch)
	{
		foreach( AudioSource audioSource in audioSources )
		{
			audioSource.pitch = pitch;
		}
	}
}
