using System.Collections;
using UnityEngine;

/// <summary>
/// This script is only container for state variable of sleeping/not sleeping.
/// Also it creates and destroys zzz icon according to sleeping state.
/// </summary>
public class CreatureSleepingScript : MonoBehaviour
{
    private bool sleeping;
    private Transform zzzIcon;
    private CreatureNest nest;

    public bool Sleeping
    {
        get { return sleeping; }
    }

    public CreatureNest Nest
    {
        get { return nest; }
        set { nest = value; }
    }

    /// <summary>
    /// Called by visual FSM when creature should fall asleep.
    /// </summary>
    public void FallAsleep()
    {
        SendMessage("FallAsleepMessage");
        // The zzz icon comes from the "Misc" pool and is parented under "view/BubblePoint", which
        // must exist in the creature hierarchy.
        zzzIcon = PoolManager.Pools["Misc"].Spawn(Managers.Prefabs.zzzIconPrefab);
        zzzIcon.parent = transform.FindChild("view/BubblePoint");
        zzzIcon.localPosition = Vector3.zero;
        sleeping = true;
    }

    /// <summary>
    /// Called by visual FSM when creature should wake up.
    /// </summary>
    /// <param name="wakeUpTime"> Delay between zzz icon destroing and trigger "WakeUp" state. </param>
    public void WakeUp(float wakeUpTime)
    {
        sleeping = false;
        if (zzzIcon != null)
        {
            // Reparented to the pool group before despawning so the pooled icon does not stay
            // under the creature.
            zzzIcon.parent = PoolManager.Pools["Misc"].group;
            PoolManager.Pools["Misc"].Despawn(zzzIcon);
            zzzIcon = null;
        }
        // "WokenUpMessage" is sent wakeUpTime seconds after the icon is removed; sleeping is
        // already false during that delay.
        StartCoroutine(TriggerWokenUp(wakeUpTime));
    }

    private IEnumerator TriggerWokenUp(float wakeUpTime)
    {
        yield return new WaitForSeconds(wakeUpTime);
        SendMessage("WokenUpMessage", SendMessageOptions.DontRequireReceiver);
    }
}
