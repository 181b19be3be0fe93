/*
 * Base for timed cinematic steps: activation fires the sibling ManualTrigger before the subclass
 * hook, deactivation only calls its hook, and per-frame updates are ignored.
 */
using UnityEngine;

public abstract class AbstractCinematicsEvent : MonoBehaviour, ICinematicsEvent
{
    public float duration = 2f;
    private ManualTrigger trigger;

    public float Duration
    {
        get { return duration; }
    }

    void Start()
    {
        trigger = GetComponent<ManualTrigger>();
    }

    public void OnActive(ICinematicsContext context)
    {
        // Start must have run on an object with a ManualTrigger, or trigger is still null here.
        trigger.SendTriggerOnManually();
        OnActiveMe(context);
    }

    public void OnDeactive(ICinematicsContext context)
    {
        OnDeactiveMe(context);
    }

    public void OnUpdate(float tpf, ICinematicsContext context)
    {
        // do nothing
    }

    protected abstract void OnActiveMe(ICinematicsContext context);

    protected abstract void OnDeactiveMe(ICinematicsContext context);

}
