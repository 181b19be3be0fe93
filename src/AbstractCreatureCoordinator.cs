/*
 * Contract for creature controllers: sleep state, owning nest, and an optional hook when sold,
 * which is empty by default.
 */
using UnityEngine;

public abstract class AbstractCreatureCoordinator : MonoBehaviour
{
    public abstract void Sleep();

    public abstract void WakeUp();

    public abstract bool Sleeping { get; }

    public abstract CreatureNest Nest { get; set; }

    public virtual void BeingSold()
    {

    }
}
