/*
 * Republishes another bar's progress only at random intervals between minScatterTime and
 * maxScatterTime, so the value advances in uneven steps.
 */
using UnityEngine;

[RequireComponent(typeof(FakeLoadingBar))]
public class FakeLoadingBarScattered : AbstractFakeLoadingBar {

	public AbstractFakeLoadingBar fakeLB;
	
	private Timer scanTimer;
	
	public float maxScatterTime = 1;
	public float minScatterTime = 0.1f;
	
	private float progress;
	
	public override float Progress {
		get {
			return progress;
		}
	}
	
	void Start () {
		scanTimer = new Timer();
		scanTimer.Time = 1;
		scanTimer.AutoOff = false;
		scanTimer.TimeIsUpEvent += Scan;
		scanTimer.Active = true;
		// Called once directly so Progress has a value before the first interval ends.
		Scan();
	}
	
	private void Scan(){
		progress = fakeLB.Progress;
		
		scanTimer.Time = Random.Range(minScatterTime, maxScatterTime);
	}
	
	void Update () {
		scanTimer.Update(Time.deltaTime);
	}
}
