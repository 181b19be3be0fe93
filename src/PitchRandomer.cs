/*
 * Every randomTime seconds of scaled game time, gives each AudioSource in sources a new random
 * pitch between minPitch and maxPitch, using a repeating Timer that Update advances.
 */
using UnityEngine;

public class PitchRandomer : MonoBehaviour {

	private Timer timer;
	public AudioSource[] sources;
	
	public float randomTime = 2.0f;
	public float minPitch = 0.9f;
	public float maxPitch = 1.1f;
	
	// Use this for initialization
	void Start () {
		this.timer = new Timer();
		this.timer.Time = this.randomTime;
		// With AutoOff false the Timer refills itself after firing, so the pitch change repeats
		// instead of happening once.
		this.timer.AutoOff = false;
		this.timer.TimeIsUpEvent += this.RandomizePitch;
		this.timer.Active = true;
	}
	
	// Update is called once per frame
	void Update () {
		this.timer.Update(Time.deltaTime);
	}
	
	private void RandomizePitch()
	{
		foreach (AudioSource source in sources)
		{
			source.pitch = Random.Range(this.minPitch, this.maxPitch);
		}
		
	}
}
