/*
 * Mana pickup driven by a PlayMaker state machine. While subscribed to the cave's NightStarted
 * event, it sends "MOUSE UP" to the FSM at night start, as if clicked. It subscribes on Start and
 * again on each pool spawn, and unsubscribes when collected. On collection it spawns an icon,
 * plays a sound and raises ManaBallCollected with itself.
 */
using UnityEngine;

public class ManaBallCollectable : MonoBehaviour {

	public PlayMakerFSM fsm;


	public delegate void ManaBallCollectableHandler(ManaBallCollectable mana);
	public event ManaBallCollectableHandler ManaBallCollected;

	void Start() {
		Managers.Objects.CaveGameManager.NightStarted += TryCollect;
	}

	/// <summary>
	/// Writes the FSM bool "emptyManaSpotExists": true only when some mana tree is not full.
	/// </summary>
	public void CheckForEmptyManaTrees() {
		HutongGames.PlayMaker.FsmBool emptyManaSpotExists = fsm.FsmVariables.GetFsmBool( "emptyManaSpotExists" );
		emptyManaSpotExists.Value = Managers.Mana.GetNonFullManaTree() != null;
	}

	public void MakeInfoAllManaTreeFull() {
		Transform infoText = PoolManager.Pools["Texts"].Spawn( Managers.Prefabs.infoTextSmall, transform.position, Quaternion.identity);
		Languages.Instance.SimpleLocalization( infoText.GetComponentInChildren<SpriteText>(), "manaTreesFull" );
		// Hiding before showing resets the spell reminder.
		Managers.Objects.ReminderManager.castSpellReminder.HideReminder();
		Managers.Objects.ReminderManager.castSpellReminder.ShowMe();
	}

	void SweepingFloor() {
		fsm.Fsm.Event( "SWEEP" );
	}

	public void TryCollect() {
		fsm.Fsm.Event( "MOUSE UP" );
	}

	void TriggerManaBallCollected() {
		Managers.Objects.CaveGameManager.NightStarted -= TryCollect;
		PoolManager.Pools["Misc"].Spawn( Managers.Prefabs.manaInfoIcon, transform.position + new Vector3( 0f, 1f, -1f ), Quaternion.Euler( 30f, 0f, 0f ) );
		Managers.Audio.EssenceTaken.Play();
		if (ManaBallCollected != null) {
			ManaBallCollected(this);
		}
	}

	/// <summary>
	/// Moves the FSM's "evaporate" effect, when set, under the sweeping floor's transform.
	/// </summary>
	void PutEvaporateUnderSweepingFloor() {
		HutongGames.PlayMaker.FsmGameObject evaporate = fsm.FsmVariables.GetFsmGameObject( "evaporate" );
		var fx = evaporate.Value;

		if (fx != null) {
			fx.transform.parent = Managers.Objects.SweepingFloor.transform;
		}
	}

	void OnSpawned() {
		Managers.Objects.CaveGameManager.NightStarted += TryCollect;
	}

}
