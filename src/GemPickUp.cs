/*
 * Moves a clicked gem into a cave chest that still has room. It records the gem type in the chest
 * and tweens the gem along a two-point path into it, with sound, particles and info icons along
 * the way. At the end of the tween it releases the particles, despawns the gem and closes the
 * chest. The component's enabled flag marks whether the gem is still collectable, and
 * GemScript.DespawnGem turns it back on.
 */
using UnityEngine;
using System;

[RequireComponent (typeof(GemScript))]
public class GemPickUp : MonoBehaviour
{
	#region CONSTANTS
	#endregion
	
	#region PUBLIC VARIABLES
	public float speed = 1.0f;
	
	public Vector3 middlePoint = new Vector3(3.0f,0,3.0f);
	
	#endregion
	
	#region PRIVATE VARIABLES
	private Vector3[] path;
	
	private Transform particles;
	
	private Chest chosenChestScript;
	#endregion
	
	#region PUBLIC EVENTS
	public delegate void GemPickedUpHandler(GemPickUp me);
	public event GemPickedUpHandler GemPickedUp;
	public event GemPickedUpHandler GremlinLiftedUp;
	public event GemPickedUpHandler GemEaten;
	#endregion
	
	#region OBJECT CAN BE PICKED UP BY THE PLAYER
	
	/// <summary>
	/// The path goes first to the current position plus middlePoint, then to 1 unit above the
	/// chest. The duration is 1/speed, so speed 2 takes 0.5 s, and iTween calls ChestCollected by
	/// name when the path ends.
	/// </summary>
	private void CollectToChest(GameObject chest)
	{
		// do animation:
		Vector3 chestTop = chest.transform.position;
		Vector3 chestPointOffset = new Vector3(0,1,0);
		Vector3 chestPoint = chestTop + chestPointOffset;
		Vector3[] paths = new Vector3[2]
		{
			new Vector3 (this.transform.position.x + middlePoint.x,this.transform.position.y + middlePoint.y,this.transform.position.z + middlePoint.z),
			chestPoint
		};
		iTween.MoveTo(this.gameObject,iTween.Hash("path",paths, "time",1.0f/speed,"easetype",iTween.EaseType.easeOutQuart,"oncomplete","ChestCollected"));
	}
	
	public void TryToPickUp()
	{
		// Not picked up already?
		if (this.enabled == true) 
		{
			// Is there a free Chest?
			GameObject freeChest = Managers.Objects.ChestManager.GetNotFullCaveChest();
			if (freeChest != null)
			{
				// Collect gem:
				Managers.Audio.GemGathered.Play();
				this.animation.Play("gemScaleDown");	
				
				chosenChestScript = freeChest.GetComponent<Chest>();
				// The gem is added to the chest's count at the start of the flight, before it
				// arrives.
				chosenChestScript.AddGem(GetComponent<GemScript>().type);
				chosenChestScript.AnimOpen();
				
				// The gem is reparented to the "Gems" pool group so it no longer follows its
				// former parent while flying.
				this.transform.parent = PoolManager.Pools["Gems"].group;

				CollectToChest(freeChest);
				
				// Start particle effekts:
 
				if(GameUtils.PARTICLES_ON)
				{
					particles = PoolManager.Pools["Particles"].Spawn(Managers.Prefabs.gemParticles, this.transform.position, Quaternion.identity);
				
					if (particles != null)
					{
						// Parenting the particles to the gem makes them follow it along the path.
						particles.parent = this.transform;
					}
					PoolManager.Pools["Misc"].Spawn(Managers.Prefabs.smokePlumeSmallPrefab, this.transform.position + new Vector3(0,0.5f,-1), Quaternion.Euler(30,0,UnityEngine.Random.Range(0,359)));
				}
				
				//disable gem script
				this.enabled = false;
				
				// Statistics:
				Managers.Objects.Achievements.GemsCollected++;
				
				TriggerPickedUp();
				
				Managers.Objects.ChestManager.TriggerGemCountChanged();
				
				PoolManager.Pools["Misc"].Spawn(Managers.Prefabs.gemInfoIcon, this.transform.position + new Vector3(0,1,-1), Quaternion.Euler(30,0,0));
				
			}
			else // Show 'Chests full!'
			{
				// When no chest has room, a localized "chestsFull" text appears at the gem and the
				// gem stays collectable.
				Transform spawnedObject = PoolManager.Pools["Texts"].Spawn(Managers.Prefabs.infoTextSmall, this.transform.position, Quaternion.identity);
				
				Languages.Instance.SimpleLocalization(spawnedObject.GetComponentInChildren<SpriteText>(),"chestsFull");
			}
		}
	}
	
	/// <summary>
	/// The particles are moved back under the pool group before being triggered, because despawning
	/// the gem would otherwise take them along. The chest reference is cleared once the chest is
	/// closed.
	/// </summary>
	private void ChestCollected()
	{
		if(GameUtils.PARTICLES_ON)
		{
			if(particles != null)
			{
				particles.parent = PoolManager.Pools["Particles"].group;
				particles.GetComponent<ManualTrigger>().SendTriggerOnManually();
			}
		}
		
		this.gameObject.GetComponent<GemScript>().DespawnGem();
		chosenChestScript.AnimClose();
		chosenChestScript = null;
	}
	#endregion
	
	/// <summary>
	/// This handler only releases attached particles. Despawning on a floor sweep is left to
	/// GemScript's handler of the same name.
	/// </summary>
	private void SweepingFloor()
	{
		if(GameUtils.PARTICLES_ON)
		{
			if(particles != null)
			{
				particles.parent = PoolManager.Pools["Particles"].group;
				particles.GetComponent<ManualTrigger>().SendTriggerOnManually();
			}
		}
	}
	
	#region EVENT HANDLING
	
	public void TriggerPickedUp()
	{
		if (GemPickedUp != null)
		{
			GemPickedUp(this);
		}
	}
	
	public void TriggerGremlinLiftedUp()
	{
		if (GremlinLiftedUp != null)
		{
			GremlinLiftedUp(this);
		}
	}
	
	public void TriggerGemEaten()
	{
		if (GemEaten != null)
		{
			GemEaten(this);
		}
	}
	#endregion
}
