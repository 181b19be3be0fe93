/*
 * Follows a ProgressBarFiller's changes with a pooled particle object. When a change starts it
 * spawns particles at the start value, each frame while the filler is in progress it moves them to
 * the current value, and when the change finishes it fires their ManualTrigger. Values map to an
 * offset along world y around this object, pulled 0.1 toward the camera on z. SetValueInstantly
 * raises both events in one call, so particles are spawned and triggered at once.
 */
using UnityEngine;

/// <summary>
/// Expects a ProgressBarFiller. Shows particles at the fill position while the value changes.
/// </summary>
[RequireComponent(typeof(ProgressBarFiller))]
public class ProgressBarParticleFiller : MonoBehaviour {

	private ProgressBarFiller filler;
	
	public Transform particlesPrefab;
	private Transform particlesObject;
	public float progessBarWidth = 3;
	
	private ManualTrigger despawnTrigger;
	
	Transform myTransform;
	
	// Use this for initialization
	void Awake () 
	{
		this.myTransform = transform;

		this.filler = this.GetComponent<ProgressBarFiller>();
		this.filler.ProgressChangeStarted += this.ShowParticles;
		this.filler.ProgressChangeFinished += this.HideParticles;
	}
	
	private void ShowParticles(float startValue, float endValue)
	{
		Vector3 particlePosition = this.myTransform.position +
									new Vector3(0, this.GetParticlePosition(startValue), -0.1f);
		
		this.particlesObject = PoolManager.Pools["Particles"].Spawn(this.particlesPrefab, particlePosition, Quaternion.identity);
		
		if (this.particlesObject != null)
		{
			// The trigger is looked up only when the pool returned an object, so HideParticles
			// does nothing for a failed spawn.
			this.despawnTrigger = this.particlesObject.GetComponent<ManualTrigger>();
		}
	}
	
	private void HideParticles(float startValue, float endValue)
	{
		if (this.despawnTrigger != null)
		{
			this.despawnTrigger.SendTriggerOnManually();
		}
	}
	
	void Update()
	{
		if (this.filler.InProgress && this.particlesObject != null)
		{
			Vector3 particlePosition = myTransform.position +
									new Vector3(0, this.GetParticlePosition(filler.ActualValue), -0.1f);
			
			particlesObject.position = particlePosition;
		}
	}
	
	/// <summary>
	/// Maps 0..1 to an offset from -width/2 to +width/2 around the centre; with width 3, value 0.25
	/// gives -1.5 + 0.75 = -0.75.
	/// </summary>
	private float GetParticlePosition(float progressValue)
	{
		return -this.progessBarWidth / 2f + (progressValue * this.progessBarWidth);
	}
}
