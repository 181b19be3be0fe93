/*
 * Pooled missile that carries mana from where it spawns to a random empty spot on a non-full tree.
 * It credits that spot on arrival and then returns itself to the "Misc" pool.
 */
using UnityEngine;
using System.Collections;

public class ManaBallMissile : MonoBehaviour {

    public GameObject shadow;

	public Vector3 middlePointOffset = new Vector3( 3f, 0f, 1f );
	public float speed = 1f;

    private ManaTree tree;
    private ManaSpot spot;

    /// <summary>
    /// The tree and spot are chosen once at spawn and kept for AddMana. If no tree or spot is free,
    /// the missile despawns at once.
    /// </summary>
    void OnSpawned() {
        tree = Managers.Mana.GetNonFullManaTree();
        spot = tree == null ? null : tree.GetRandomEmptySpot();
        // The shadow is turned off on arrival, so each spawn turns it back on.
        shadow.SetActiveRecursively( true );
        if ( spot != null ) {
			ParticlesEmit( true );
			GoToManaSpot( spot.gameObject.transform );
        } else {
            PoolManager.Pools["Misc"].Despawn( transform );
        }
    }

    void GoToManaSpot( Transform spot ) {
		Vector3[] path = new Vector3[2];
		// Two-point path: the offset middle point, then the spot. Duration is 1/speed, so speed 1
		// takes 1 s and speed 2 takes 0.5 s. iTween calls ManaSpotReached by name on completion.
		path[0] = new Vector3( transform.position.x + middlePointOffset.x, transform.position.y + middlePointOffset.y, transform.position.z + middlePointOffset.z );
		path[1] = spot.position;
		iTween.MoveTo( gameObject, iTween.Hash( "path", path, "time", 1/speed, "easetype", iTween.EaseType.easeOutQuart, "oncomplete", "ManaSpotReached" ) );
    }

    void ManaSpotReached() {
		StartCoroutine ( ManaSpotReachedCoroutine() );
    }

	/// <summary>
	/// Emission stops and mana is added at arrival. Despawn follows one second later.
	/// </summary>
	IEnumerator ManaSpotReachedCoroutine() {
		ParticlesEmit( false );
        Managers.Mana.AddMana( tree, spot );
        shadow.SetActiveRecursively( false );
		yield return new WaitForSeconds( 1f );
        PoolManager.Pools["Misc"].Despawn( transform );
	}
	
	void ParticlesEmit( bool emit ) {
		ParticleEmitter[] emitters = GetComponentsInChildren<ParticleEmitter>();
		foreach(ParticleEmitter emitter in emitters) {
			emitter.emit = emit;
		}
	}

}
