/*
 * Counts down a lifetime chosen at Start. At zero it destroys the GameObject, or in SEND_MESSAGE
 * mode sends it AutoDestroy; ResetDestroy restarts the countdown with a fresh time.
 */
using UnityEngine;

public class AutoDestroyScript : MonoBehaviour {
	
	public enum TIME_MODE{
		RANDOM,
		MAX
	}
	public enum DESTROY_MODE{
		SEND_MESSAGE,
		DESTROY
	}
	
	public TIME_MODE timeMode = TIME_MODE.MAX;
	public DESTROY_MODE destroyMode = DESTROY_MODE.DESTROY;
	public float timeBeforeDestroyMax = 10;
	public float timeBeforeDestroyMin = 5;

	private float remainingTimeToDestroy;
	private Timer timer;
	
	void Start ()
	{
		ResetDestroy();
	}
	
	void Update ()
	{
		remainingTimeToDestroy -= Time.deltaTime;
		// In SEND_MESSAGE mode the countdown stays at or below zero, so the message repeats every
		// frame until ResetDestroy is called.
		if(remainingTimeToDestroy <= 0)
		{
			if(destroyMode == DESTROY_MODE.DESTROY)
			{
				GameObject.Destroy(gameObject);
			}else{
				gameObject.SendMessage("AutoDestroy");	
			}
		}
	}

	private float GetNewTimeToDestroy()
	{
		if(timeMode == TIME_MODE.RANDOM)
		{
			return Random.Range(timeBeforeDestroyMin, timeBeforeDestroyMax);
		}
		return timeBeforeDestroyMax;
	}
	public void ResetDestroy()
	{
		remainingTimeToDestroy = GetNewTimeToDestroy();
	}
}
