/*
 * Integer counterpart of the float changer, with the same setup, event and duration rules. It
 * always advances by the frame time passed to Update and rounds each interpolated value to an int.
 */
using System;

public class GradualIntChanger {

	public delegate void GradualIntChangerHandler( int value );
	public event GradualIntChangerHandler ProgressChangeStarted;
	public event GradualIntChangerHandler ProgressChangeFinished;

	private int actualValue;
	private bool inProgress;
	private int valueStart;
	private int valueEnd;
	private int valueDiff;
	private float gradualChangeSpeed = 1.0f;
	private float timeStart;
	private float elapsedTime;
	
	private void TriggerChangeStarted( int value ) {
		if ( ProgressChangeStarted != null ) {
			ProgressChangeStarted( value );
		}
	}
	
	private void TriggerChangeFinished( int value ) {
		if ( ProgressChangeFinished != null ) {
			ProgressChangeFinished( value );
		}
	}
	
	public float GradualChangeSpeed {
		set { gradualChangeSpeed = value; }
		get { return gradualChangeSpeed; }
	}
	
	public int ActualValue {
		get { return actualValue; }
	}
	
	public bool InProgress {
		get { return inProgress; }
	}
	
	public void SetValueGradually( int oldValue, int newValue ) {
		actualValue = oldValue;
		valueStart = oldValue;
		valueEnd = newValue;
		valueDiff = valueEnd - valueStart;
		if ( valueDiff < 0 ) {
			valueDiff *= -1;
		}
		if ( valueDiff > 0 ) {
			elapsedTime = 0f;
			inProgress = true;
			TriggerChangeStarted( valueStart );
		}
	}
	
	public void Update( float tpf ) {
		if ( inProgress ) {
			elapsedTime += tpf;
			// An int divisor still gives float division here. Going from 0 to -3 at speed 1 gives
			// valueDiff 3 and a 3 s run.
			float progress = elapsedTime * gradualChangeSpeed / valueDiff;
			if ( progress > 1.0f ) {
				progress = 1.0f;
			}
			// Math.Round rounds halves to even by default. From 0 to 5 at progress 0.5 the raw 2.5
			// becomes 2, not 3.
			actualValue = (int)Math.Round( valueStart + ( valueEnd - valueStart ) * progress );
			if ( progress == 1f ) {
				inProgress = false;
				TriggerChangeFinished( valueEnd );
			}
		}
	}

}
