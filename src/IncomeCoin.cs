/// <summary>
/// Represents a pooled coin that credits the player when collected. It reports collection and
/// despawn through events. Its physics switches between a normal falling body (Reset) and a
/// kinematic trigger (MakeNonPhysical). Spawning and catching are forwarded to the attached
/// PlayMaker FSM as ON_SPAWNED and COIN_CATCHED events.
/// </summary>
public class IncomeCoin : UnityEngine.MonoBehaviour {
    public delegate void IncomeCoinHandler(IncomeCoin coin);

    private int _value = 1;
    public int Value { get { return _value; } set { _value = value; } }
    public PlayMakerFSM fsm;

    public UnityEngine.Collider sCollider;
    public UnityEngine.Rigidbody rBody;

    private UnityEngine.AudioSource collectMeAudio;
    public UnityEngine.AudioSource CollectMeAudio { get { return collectMeAudio; } set { collectMeAudio = value; } }

    /// <summary>
    /// Essence coins add one essence and ignore Value; other coins pay out Value as money.
    /// </summary>
    public bool essenceCoin = false;
    
    public event IncomeCoinHandler IncomeCoinCollected;
    public event IncomeCoinHandler IncomeCoinDespawned;

    /// <summary>
    /// Defaults to true, so money from a coin counts toward the night total unless a spawner clears
    /// this flag.
    /// </summary>
    private bool jeweleryCoin = true;
    public bool JeweleryCoin { get { return jeweleryCoin; } set { jeweleryCoin = value; } }

    /// <summary>
    /// The sound plays first, then the player and achievement totals are credited. Listeners are
    /// notified last, so they see the updated totals. For example, a non-essence coin with Value 5
    /// adds 5 to Money, to MoneyEarned, and also to MoneyEarnedInNight if JeweleryCoin is set.
    /// </summary>
    public void CollectMe() {
        if (CollectMeAudio != null) {
            CollectMeAudio.Play();
        }

        if (essenceCoin) {
            Managers.Player.Essences ++;
        } else {      
            Managers.Player.Money += Value;
            Managers.Objects.Achievements.MoneyEarned += Value;
            if (JeweleryCoin) {
                Managers.Objects.Achievements.MoneyEarnedInNight += Value;
            }
        }

        if (IncomeCoinCollected != null) {
            IncomeCoinCollected(this);
        }
    }

    /// <summary>
    /// Only colliders tagged CoinCatcher react. The FSM then decides what catching does.
    /// </summary>
    private void OnTriggerEnter(UnityEngine.Collider other) {
        if (other.gameObject.tag.Equals("CoinCatcher")) {
            CoinCatched();
        }
    }

    public void CoinCatched() {
        fsm.Fsm.Event("COIN_CATCHED");
    }

    /// <summary>
    /// Restores a falling physical coin: solid collider, non-kinematic body, no velocity and no
    /// rotation. This lets a pooled coin reused after MakeNonPhysical start clean.
    /// </summary>
    public void Reset() {
        sCollider.isTrigger = false;

        rBody.isKinematic = false;
        rBody.velocity = UnityEngine.Vector3.zero;
        rBody.rotation = UnityEngine.Quaternion.identity;
    }

    public void MakeNonPhysical() {
        sCollider.isTrigger = true;

        rBody.isKinematic = true;
    }

    public void OnSpawned() {
        fsm.Fsm.Event("ON_SPAWNED");
    }

    public void OnDespawned() {
        if (IncomeCoinDespawned != null) {
            IncomeCoinDespawned(this);
        }
    }
}
