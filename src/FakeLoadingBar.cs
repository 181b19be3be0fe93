using UnityEngine;

/// <summary>
/// Common base so other scripts can read progress from either loading bar.
/// </summary>
public abstract class AbstractFakeLoadingBar : MonoBehaviour {
	public abstract float Progress {get;}
}

public class FakeLoadingBar : AbstractFakeLoadingBar {
	
	/*
	 * Time in which the loading goes from 0 to bumperPercentage
	 */
	public float bumperTime = 5;
	
	public float bumperPercentage = 0.9f;
	
	public bool startLoadingOnStart = true;
	
	private float elapsedTime;
	
	public override float Progress {
		get {
			return progress;
		}
	}
	
	private float progress;

	// Use this for initialization
	void Start () {
		// Disabled until StartLoading so Update does not advance time early.
		enabled = false;
		
		if(startLoadingOnStart){
			StartLoading();
		}
	}
	
	public void StartLoading(){
		elapsedTime = 0;
		progress = 0;
		enabled = true;
	}
	
	// Update is called once per frame
	void Update () {
		elapsedTime += Time.deltaTime;
		
		if(elapsedTime <= bumperTime){
			// Linear rise, e.g. with 5 seconds and 0.9, at 2.5 seconds progress is 0.45.
			progress = Mathf.Lerp(0, bumperPercentage, elapsedTime/ bumperTime);
		} else {
			// Approaches 1 without reaching it, e.g. at 10 seconds 0.9 + 0.5 * 0.1 = 0.95.
			progress = bumperPercentage + ((1- (bumperTime / elapsedTime)) * (1- bumperPercentage));
		}
	}
}
