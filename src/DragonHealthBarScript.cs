/*
 * Shows a progress bar at full opacity on each Show call, keeps it visible for displayTime through
 * a timer, then fades its alpha to zero over fadeTime.
 */
using UnityEngine;

[RequireComponent(typeof(UIProgressBar))]
public class DragonHealthBarScript : MonoBehaviour {
	
	private UIProgressBar progress;
	
	/// <summary>
	/// Read only in Awake, so later changes do not affect the timer.
	/// </summary>
	public float displayTime = 2;
	
	private Timer displayTimer;
	
	private bool fading = false;
	private float startFadeTime;
	public float fadeTime = 1;
	
	void Awake () {
		progress = GetComponent<UIProgressBar>();
		displayTimer = new Timer();
		displayTimer.Time = displayTime;
		displayTimer.AutoOff = true;
		displayTimer.TimeIsUpEvent += StartFade;
		displayTimer.Active = false;
	}
	
	void Start () {
		fading = false;
	}
	
	private void StartFade(){
		fading = true;
		startFadeTime = Time.time;
	}
	
	void Update () {
		displayTimer.Update(Time.deltaTime);
		
		if(fading){
			// E.g. with fadeTime 1, half a second in: percent is 0.5 and alpha 0.5; the clamp lets
			// the fade end at exactly 0.
			float percent = Mathf.Clamp01((Time.time - startFadeTime) / fadeTime);
			float alpha = Mathf.Lerp(1, 0, percent);
			SetAlpha(alpha);
			if(alpha == 0){
				fading = false;
			}
		}
	}
	
	/*
	 * Amount between 0 and 1.
	 */
	public void Show(float amount){
		SetAlpha(1);
		progress.Value = amount;
		fading = false;
		displayTimer.ResetTime();
		displayTimer.Active = true;
	}
	
	private void SetAlpha(float alpha){
		progress.SetColor(new Color(1, 1, 1, alpha));
	}
	
}
