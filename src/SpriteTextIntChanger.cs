using UnityEngine;

/// <summary>
/// Creates a methode to change the value of a sprite text component with an gradual change.
/// </summary>
[RequireComponent(typeof(SpriteText))]
public class SpriteTextIntChanger : MonoBehaviour {
	
	public string prefix = string.Empty;
	public string postfix = string.Empty;
	
	private SpriteText text;
	
	private GradualIntChanger changer;
	
	/// <summary>
	/// Time to change the number
	/// </summary>
	public float changeTime = 1;
	
	/// <summary>
	/// Number of Units that the value will be changed per second.
	/// </summary>
	public float changeSpeed = 1;
	
	/// <summary>
	/// If this is true changeTime will be used instead of speed.
	/// </summary>
	public bool useTimeInsteadOfSpeed;
	
	/// <summary>
	/// Redfrequency of the visual representation in seconds. Useful for really big numbers.
	/// For example if the frequency is at 0.1 the value will be refreshed 10 times per second.
	/// </summary>
	public float visualFrequencyTime = 0.2f;
	
	private Timer visualTimer;
	
	
	
	/// <summary>
	/// Method to set a delegate that listens when the change is started.
	/// </summary>
	/// <param name="listener">
	/// The function to handle the change of value.
	/// </param>
	public void SetProgressChangeStarted(GradualIntChanger.GradualIntChangerHandler listener) 
	{
		// Works only after Awake, because the changer is created there.
		this.changer.ProgressChangeStarted += listener;
	}

	/// <summary>
	/// Method to set a delegate that listens when the change is finished.
	/// </summary>
	/// <param name="listener">
	/// The function to handle the change of value.
	/// </param>
	public void SetProgressChangeFinished(GradualIntChanger.GradualIntChangerHandler listener)
	{
		this.changer.ProgressChangeFinished += listener;
	}
	

	// Use this for initialization
	void Awake () 
	{
		this.text = this.GetComponent<SpriteText>();
		
		this.changer = new GradualIntChanger();
		
		// Speed is copied once here. With useTimeInsteadOfSpeed, each change overwrites it and the
		// value stays set.
		this.changer.GradualChangeSpeed = this.changeSpeed;
		this.changer.ProgressChangeFinished += this.ChangeFinished;
		
		this.visualTimer = new Timer();
		this.visualTimer.Time = this.visualFrequencyTime;
		this.visualTimer.AutoOff = false;
		this.visualTimer.TimeIsUpEvent += this.RefreshVisual;
		// The refresh timer repeats every visualFrequencyTime seconds, and only while a change
		// runs.
		this.visualTimer.Active = false;
	}
	
	void Update()
	{
		// Both the changer and the refresh timer advance only while a change is in progress.
		if (changer.InProgress)
		{
			
			changer.Update(Time.deltaTime);
			visualTimer.Update(Time.deltaTime);
		}
	}
	
	
	//METHODS
	
	/// <summary>
	/// Refreshs the visual representation.
	/// </summary>
	private void RefreshVisual()
	{
		this.text.Text = string.Concat(this.prefix,  this.changer.ActualValue, this.postfix);
	}
	
	/// <summary>
	/// Method that changes the value of the SpriteText.
	/// </summary>
	/// <param name="oldValue">
	/// The old value.
	/// </param>
	/// <param name="newValue">
	/// The new value.
	/// </param>
	public void GraduallyChangeValue(int oldValue, int newValue)
	{	
		int distanceReward = newValue - oldValue;
		
		if (distanceReward < 0) distanceReward *= -1;
		
		// Equal values start nothing, so no events fire and the text is not refreshed.
		if (distanceReward > 0)
		{	
			if (useTimeInsteadOfSpeed)
			{
				// Speed is derived so the whole change takes changeTime. Example: 0 to 500 with
				// changeTime 2 gives 250 per second.
				this.changer.GradualChangeSpeed = distanceReward / this.changeTime;
			}
			
			this.changer.SetValueGradually(oldValue, newValue);
			this.visualTimer.Active = true;
		}
	}
	
	private void ChangeFinished(int value)
	{
		this.visualTimer.Active = false;
		// A final refresh shows the end value, which the periodic refresh may not have caught.
		this.RefreshVisual();
	}

}
