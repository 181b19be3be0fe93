using UnityEngine;

public class DestroyBySweep : MonoBehaviour {

	/*
	 * Time to destroy after the sweeping floor
	 * couches to screen
	 */
	public float destroyDelay = 0;
	
	public void SweepingFloor(){
		// A delay of exactly 0 destroys at frame end; any other value waits that many seconds.
		if(destroyDelay == 0){
			Destroy(gameObject);
		} else {
			Destroy(gameObject, destroyDelay);
		}
	}

}
