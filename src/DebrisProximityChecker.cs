/*
 * Tracks whether this object lies within radius of any Debris. A repeating timer runs
 * CheckProximity every proximityCheckingTime seconds, and IsInDebrisRange runs the same check on
 * demand. The last debris found close is kept and tested first.
 */
using UnityEngine;


public class DebrisProximityChecker : MonoBehaviour {
	
	public float radius = 1;
	public float proximityCheckingTime = 1;
	
	Transform closeDebris;
	Timer proximityTimer;
	
	public delegate void DebrisesProximityHandler();
	public event DebrisesProximityHandler DebrisesFarEnough;
	public event DebrisesProximityHandler DebrisCloseEnough;
	
	// Use this for initialization
	void Start () {
		proximityTimer = new Timer();
		proximityTimer.Time = proximityCheckingTime;
		proximityTimer.AutoOff = false;
		proximityTimer.TimeIsUpEvent += CheckProximity;
		proximityTimer.Active = true;
	}
	
	// Update is called once per frame
	void Update () {
		proximityTimer.Update(Time.deltaTime);
	}
	
	bool isClose;
	bool IsClose{
		get{return isClose;}
		set{
			// Events fire only on a change, so repeated checks with the same result stay silent.
			if(isClose != value){
				isClose = value;
				
				if(isClose){
					if(DebrisCloseEnough != null){
						DebrisCloseEnough();
					}
				}else{
					if(DebrisesFarEnough != null){
						DebrisesFarEnough();
					}
				}
			}
		}
	}

	//zawsze wyliczana
	void CheckProximity(){
		if(closeDebris == null){
			IsClose = IsCloseToAnyDebris();
		}else{
			// Only the cached debris is tested while it stays in range. Once it leaves, a full
			// scan picks a new one or clears the cache.
			if(IsInRadius(closeDebris)){
				IsClose = true;
			}else{
				IsClose = IsCloseToAnyDebris();
			}
		}
	}
	
	//czytana
	public bool IsInDebrisRange(){
		CheckProximity();
		return IsClose;
	}
	
	
	bool IsCloseToAnyDebris(){
		Debris[] debs = Managers.Objects.Debrises.GetComponentsInChildren<Debris>();
		foreach(Debris deb in debs){
			if(IsInRadius(deb.transform)){
				closeDebris = deb.transform;
				return true;
			}
		}
		closeDebris = null;
		return false;
	}
	
	bool IsInRadius(Transform debris){
		float dist = Vector3.Distance(transform.position, debris.position);
		// Inclusive, so a distance exactly equal to radius counts as close.
		return dist <= radius;
	}
}
