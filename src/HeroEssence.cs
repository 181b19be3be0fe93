/*
 * A collectible that evaporates after TimeToEvaporate seconds unless the player clicks it.
 * Spawning restarts the timer, enables collection and reports the new essence to the manager. A
 * click, forwarded from the model as a ModelClicked message, fires a lightning bolt at a random
 * hero that is not running. If no such hero exists, it resets the chain count. The click then
 * awards the essence, plays feedback, despawns the object and raises EssenceRemovedEvent.
 * Evaporation despawns the object, reports the loss and raises the same event. After
 * MakeNoticable, clicks made within 0.7 s are counted down from the count set at spawn, and
 * collection waits until that count reaches zero.
 */
using System;
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(ManualTrigger))]
public class HeroEssence : MonoBehaviour
{
    /// <summary>
    /// Static, so it is shared by every essence. OnSpawned reapplies it on each spawn.
    /// </summary>
    public static float TimeToEvaporate = 10.0f;
    public int hitPointsDamage = 23;
    public GameObject lightningBoltPrefab;

    public delegate void EssenceRemovedHandler(HeroEssence essence);
    public event EssenceRemovedHandler EssenceRemovedEvent;

    private Timer timer;
    private ManualTrigger trigger;
    private bool canBeCollected;
	private int noticableClicks = 4;
	private Timer noticableTimer = null;
	private bool noticableMode = false;

    void Awake()
    {
        timer = new Timer();
        timer.Time = TimeToEvaporate;
        timer.AutoOff = true;
        // The timer stays idle until the pool spawns the object.
        timer.Active = false;
        timer.TimeIsUpEvent += new Timer.TimeDelegate(EssenceEvaporated);

        trigger = this.GetComponent<ManualTrigger>();
    }

    void OnSpawned()
    {
        timer.Time = TimeToEvaporate;
        timer.Active = true;
        canBeCollected = true;
		noticableClicks = 4;
		Managers.Objects.HeroEssenceManager.TriggerEssenceCreated( this );
    }

    public void ModelClicked()
    {
        if (!canBeCollected)
        {
            return;
        }
		// noticableClicks is reset only in OnSpawned. With 4 left, the fourth click inside the
		// window is the one that collects.
		if ( noticableMode ) {
			noticableClicks--;
			if ( noticableClicks > 0 ) {
				return; 
			}
		}
        if (ExistTarget())
        {
            GameObject lightningBolt = (GameObject) Instantiate(lightningBoltPrefab,this.transform.position,Quaternion.identity);
            // GetNextHero draws again here, independently of the draw made by ExistTarget, from
            // the same set of non-running heroes.
            lightningBolt.GetComponent<LightningBoltController>().target = GetNextHero().transform;
            lightningBolt.GetComponent<LightningBoltController>().hitPointsDamage = Managers.Objects.Difficulty.GetEssenceDamage(hitPointsDamage);
        } else
        {
            Managers.Objects.Achievements.HeroesChainedInRow = 0;
        }
        Managers.Player.Essences++;
        Managers.Audio.EssenceTaken.Play();
        DespawnEssence();
		Managers.Objects.HeroEssenceManager.EssenceTaken();
        trigger.SendTriggerOnManually();
		PoolManager.Pools["Misc"].Spawn( Managers.Prefabs.essenceInfoIcon, transform.position + new Vector3( 0, 1, -1 ), Quaternion.Euler( new Vector3( 30, 0, 0 ) ) );
		if ( GameUtils.PARTICLES_ON ) {
	        PoolManager.Pools["Misc"].Spawn(Managers.Prefabs.smokePlumeSmallPrefab, transform.position + new Vector3(0, 0.5f, -1), Quaternion.Euler(new Vector3(30, 0, UnityEngine.Random.Range(0,359))));
    	}

		if (EssenceRemovedEvent != null) {
			EssenceRemovedEvent.Invoke(this);
		}
    }

    private bool ExistTarget()
    {
        return (GetNextHero() != null);
    }
	
    /// <summary>
    /// Two passes give a uniform pick among heroes not on a run. For [A running, B, C], count is 2.
    /// With rnd 1, B decrements it to 0 and C is returned.
    /// </summary>
    private GameObject GetNextHero() {
		AbstractHeroCoordinator[] heroes = Managers.Objects.HeroManager.GetAllHeroes();
		int count = 0;
		for ( int i = 0; i < heroes.Length; i++ ) {
			if ( !( heroes[i].IsOnRun ) ) {
				count++;
			}
		}
		if ( count == 0 ) {
			return null;
		}
		int rnd = UnityEngine.Random.Range( 0, count );
		for ( int i = 0; i < heroes.Length; i++ ) {
			if ( !( heroes[i].IsOnRun ) ) {
				if ( rnd == 0 ) {
					return heroes[i].gameObject;
				}
				rnd--;
			}
		}
		return null;
    }

    void Update()
    {
        timer.Update(Time.deltaTime);
		// noticableTimer exists only after MakeNoticable, which is also what sets this flag.
		if ( noticableMode ) {
			noticableTimer.Update( Time.deltaTime );
		}
    }

    private void EssenceEvaporated()
    {
        DespawnEssence();
		// The flag is true when no hero was available to receive a bolt.
		Managers.Objects.HeroEssenceManager.EssenceLost( !( ExistTarget() ) );
        Managers.Objects.Achievements.HeroesChainedInRow = 0;

		if ( EssenceRemovedEvent != null ) {
			EssenceRemovedEvent.Invoke( this );
		}
    }

    public void OverrideTimeToEvaporateManually(float timeToEvaporate)
    {
        // OnSpawned overwrites the timer's duration, so an override lasts only if made after
        // spawning.
        timer.Time = timeToEvaporate;
    }
	
	public void MakeNoticable() {
		noticableTimer = new Timer();
		noticableTimer.Time = 0.7f;
		noticableTimer.AutoOff = true;
		noticableTimer.Active = true;
		noticableTimer.TimeIsUpEvent += new Timer.TimeDelegate(MakeNormal);
		noticableMode = true;
	}
	
	private void MakeNormal() {
		noticableMode = false;
	}

    private void SweepingFloor()
    {
        DespawnEssence();
    }

    private void DespawnEssence()
    {
        StartCoroutine(DespawnEssenceCoroutine());
    }

    /// <summary>
    /// Collection is disabled at once so that repeat clicks are ignored. The return to the Misc
    /// pool waits one frame, and the object is reparented under the pool's group first.
    /// </summary>
    private IEnumerator DespawnEssenceCoroutine()
    {
        timer.Active = false;
        timer.ResetTime();
        canBeCollected = false;
        yield return 0;
        transform.parent = PoolManager.Pools["Misc"].group;
        PoolManager.Pools["Misc"].Despawn(transform);
    }

}
