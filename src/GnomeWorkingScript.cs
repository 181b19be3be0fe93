/*
 * Tracks the single piece of debris a gnome works on, together with an auto-work timer. While the
 * gnome is idle, the timer runs for autoWorkTime seconds and then requests a ready debris through
 * Debris.GetReadyToCollectDebris, calling CallImpToWork with this gnome's coordinator. Assigned
 * debris is kept with subscriptions to its removed and cancelled events. Progress goes to the
 * coordinator through SendMessage. While working, a coroutine repeats random work sounds and
 * optional particles until StopPlayingWorking.
 */
using UnityEngine;
using System.Collections;


public class GnomeWorkingScript : MonoBehaviour {

	public float autoWorkTime = 10f;
	public float workingSoundDelay = 1f;
	
	private Debris debris;
	private Timer autoWorkTimer;
	
	private float workingStrength = 1f;
	
	/* sounds */
	public AudioClip[] workingSounds;
	private bool playing = false;
	
	#region properties
	public float WorkingStrength
	{
		get { return workingStrength; }
		set { workingStrength = value; }
	}
	
	public bool Engaged
	{
		// True whenever a debris is assigned, from RemoveDebris until FreeDebris.
		get { return debris != null; }
	}
	#endregion

	#region monobehaviour
	// Use this for initialization
	void Start() 
	{
		autoWorkTimer = new Timer();
		autoWorkTimer.Time = autoWorkTime;
		autoWorkTimer.AutoOff = true;
		autoWorkTimer.TimeIsUpEvent += new Timer.TimeDelegate( AutoWork );
		// The timer starts off. WokenUp, StopWork(true) and the job-end handlers switch it on.
		autoWorkTimer.Active = false;
	}
	
	// Update is called once per frame
	void Update() 
	{
		autoWorkTimer.Update( Time.deltaTime );
	}
	#endregion
	
	private void AutoWork()
	{
		Debris debris = Debris.GetReadyToCollectDebris();
		if( debris != null )
		{
			debris.CallImpToWork( gameObject.GetComponent<GnomeCoordinator>() );
		}
	}
	
	public void RemoveDebris( Debris debris )
	{
		autoWorkTimer.Active = false;
		this.debris = debris;
		// FreeDebris removes these handlers again when the job ends.
		this.debris.DebrisRemoved += DebrisRemoved;
		this.debris.WorkCancelled += WorkCancelled;
		
		// GnomeCoordinator receives this message and runs to the debris.
		this.SendMessage( "WorkOnDebrisStartedMessage", this.debris );
	}

	public void WokenUp()
	{
		// A gnome that wakes while engaged resumes the same debris instead of waiting for
		// auto-work.
		if( Engaged )
		{
			autoWorkTimer.Active = false;
			autoWorkTimer.ResetTime();
			this.SendMessage( "WorkOnDebrisResumedMessage", debris );
		}
		else
		{
			autoWorkTimer.ResetTime();
			autoWorkTimer.Active = true;
		}
	}
	
	public void Sleep()
	{
		autoWorkTimer.Active = false;
		autoWorkTimer.ResetTime();
	}
	
	public void StartWork()
	{
		// Without an assigned debris this does nothing, and the timer is left as it is.
		if( debris != null )
		{
			debris.WorkStarted( WorkingStrength );
			StartPlayingWorking();
			autoWorkTimer.Active = false;
			autoWorkTimer.ResetTime();
		}
	}
	
	public void StopWork( bool startAutoWork )
	{
		if( debris != null )
		{
			debris.WorkStopped();
			StopPlayingWorking();
			if( startAutoWork )
			{
				autoWorkTimer.ResetTime();
				autoWorkTimer.Active = true;
			}
		}
	}
	
	private void DebrisRemoved()
	{
		autoWorkTimer.ResetTime();
		autoWorkTimer.Active = true;
		StopPlayingWorking();
		FreeDebris();
		this.SendMessage( "DebrisRemovedMessage");
	}
	
	private void WorkCancelled()
	{
		StartCoroutine( WorkCancelledCoroutine() );
	}
	
	private IEnumerator WorkCancelledCoroutine()
	{
		// Waits one frame before resetting the timer, freeing the debris and notifying the
		// coordinator.
		yield return 0;
		autoWorkTimer.ResetTime();
		autoWorkTimer.Active = true;
		StopPlayingWorking();
		FreeDebris();
		this.SendMessage( "DebrisWorkCancelledMessage");
	}
	
	/// <summary>
	/// Requires an assigned debris, because it unsubscribes from it before clearing the field.
	/// </summary>
	private void FreeDebris()
	{
		debris.DebrisRemoved -= DebrisRemoved;
		debris.WorkCancelled -= WorkCancelled;
		debris = null;
	}
	
	public void CancelWork()
	{
		if( debris != null )
		{
			debris.CancelWork();
		}
	}
	
	/*sounds */
	public void StartPlayingWorking()
	{
		playing = true;
		StartCoroutine( StartPlayingWorkingCoroutine() );
	}
	
	private IEnumerator StartPlayingWorkingCoroutine()
	{
		// Each pass waits for the clip length plus workingSoundDelay; for example, a 2 s clip
		// gives 3 s. The wait reads audio.clip after PlayRandomClip has run, and clearing playing
		// stops the loop after the current wait.
		while( playing )
		{
			audio.PlayRandomClip( workingSounds );
	
			if (GameUtils.PARTICLES_ON)
			{
				PoolManager.Pools["Particles"].Spawn( Managers.Prefabs.impWorkingParticles, debris.transform.position, Quaternion.identity );
			}
			yield return new WaitForSeconds( audio.clip.length + workingSoundDelay );
		}
	}
	
	public void StopPlayingWorking()
	{
		playing = false;
		audio.Stop();
	}
}
