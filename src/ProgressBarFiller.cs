using UnityEngine;

/// <summary>
/// Expects a UIProgressBar. Will change the ProgressBar value gradually over time.
/// </summary>
[RequireComponent(typeof(UIProgressBar))]
public class ProgressBarFiller : MonoBehaviour {

	public delegate void ProgressBarFillerHandler(float startValue, float endValue);

	public event ProgressBarFillerHandler ProgressChangeStarted;
	public event ProgressBarFillerHandler ProgressChangeFinished;
	
	private UIProgressBar progressBar;
	
	/// <summary>
	/// Percentiles to fill per second.
	/// </summary>
	public float fillSpeed = 1;
	
	public float ActualValue
	{
		get
		{
			return this.progressBar.Value;
		}
	}
	
	private bool inProgress = false;
	public bool InProgress
	{
		get
		{
			return inProgress;
		}
	}
	
	private float valueStart;
	private float valueEnd;
	private float valueDiff;
	private float timeStart;

	// Use this for initialization
	void Awake () 
	{
		this.progressBar = this.GetComponent<UIProgressBar>();
	}
	
	//TRIGGER EVENTS
	private void TriggerChangeStarted(float startValue, float endValue)
	{
		if (this.ProgressChangeStarted != null) ProgressChangeStarted(startValue, endValue);
	}
	
	private void TriggerChangeFinished(float startValue, float endValue)
	{
		if (this.ProgressChangeFinished != null) ProgressChangeFinished(startValue, endValue);
	}
	
	/// <summary>
	/// Sets a new value for the Progressbar
	/// </summary>
	public void SetValueInstantly(float value)
	{
		
		float startValue = this.progressBar.Value;
		this.TriggerChangeStarted(startValue, value);
		
		// Only the bar gets the value clamped to 0..1; both events receive the value as requested.
		this.progressBar.Value = Mathf.Clamp01(value);
		
		this.TriggerChangeFinished(startValue, value);
	}
	
	/// <summary>
	/// Sets a new value for the Progressbar in a gradual way
	/// </summary>
	public void SetValueGradually(float value)
	{
		// Starts from the bar's current value, so a call during a fill continues from where the
		// bar is now.
		this.valueStart = this.progressBar.Value;
		this.valueEnd = Mathf.Clamp01(value);
		this.valueDiff = Mathf.Abs(this.valueEnd - this.valueStart);
		
		// A target equal to the current value starts nothing and raises no events.
		if (valueDiff > 0)
		{
			// Uses scaled game time, so a timeScale of 0 halts the fill.
			this.timeStart = Time.time;
			this.inProgress = true;
			
			this.TriggerChangeStarted(this.valueStart, this.valueEnd);
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (this.inProgress)
		{
			float runningTime = Time.time - this.timeStart;
			// fillSpeed is in bar units per second, so the fill lasts valueDiff / fillSpeed.
			// Example: 0.2 to 0.8 at speed 1 takes 0.6 s, and at speed 2 it takes 0.3 s.
			float runningFactor = runningTime * this.fillSpeed / this.valueDiff;
			
			// Capping at exactly 1 lands the bar on valueEnd and makes the equality check below
			// hold.
			if (runningFactor > 1f)
			{
				runningFactor = 1f;
			}
			
			this.progressBar.Value = this.valueStart + (this.valueEnd - this.valueStart) * runningFactor;
			
			
			if (runningFactor == 1f)
			{
				this.inProgress = false;
				
				this.TriggerChangeFinished(this.valueStart, this.valueEnd);
			}
		}
	}
}
