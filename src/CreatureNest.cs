using UnityEngine;

/// <summary>
/// GameObject of this class serves as a container for creature.
/// This container has boxCollider and can receive messages from 
/// buy and sell FSMs.
/// </summary>
[RequireComponent(typeof(BoxCollider))]
public class CreatureNest : MonoBehaviour
{

    private GameObject creature;
    private Transform nestPoint;
    private Vector3 nestColliderSize;

    public GameObject creaturePrefab;

    public GameObject Creature
    {
        get { return creature; }
        set { creature = value; }
    }

    public Transform NestPoint
    {
        get { return nestPoint; }
    }

    void Awake()
    {
        // The prefab must have a direct child named "NestPoint"; creatures are parented to it.
        nestPoint = transform.FindChild("NestPoint");
    }

    void Start()
    {
        transform.parent = Managers.Objects.CreatureNests.transform;

        // The editor collider size is stored before anything shrinks it, so MakeNestClickable can
        // restore it.
        nestColliderSize = GetComponent<BoxCollider>().size;

        // A creature assigned before Start is kept; otherwise one is spawned from creaturePrefab.
        if (Creature == null)
        {
            CreateCreature();
        }
    }

    private void CreateCreature()
    {
        creature = (GameObject)Instantiate(creaturePrefab);
        // Nest is set before registering so the manager sees a creature already tied to this nest.
        Creature.GetComponent<AbstractCreatureCoordinator>().Nest = this;
        Creature.transform.parent = NestPoint;
        Creature.transform.localPosition = new Vector3(0, 0, 0);
        Managers.Objects.CreatureManager.RegisterCreature(Creature.GetComponent<AbstractCreatureCoordinator>());
    }

    /// <summary>
    /// Called when GameObject should receive mouse click events.
    /// </summary>
    public void MakeNestClickable()
    {
        GetComponent<BoxCollider>().size = nestColliderSize;
    }

    /// <summary>
    /// Called when GameObject should not receive mouse click events.
    /// </summary>
    public void MakeNestNonClickable()
    {
        // A tiny collider disables clicks while keeping the component; the original size comes
        // back from nestColliderSize.
        GetComponent<BoxCollider>().size = new Vector3(0.1f, 0.1f, 0.1f);
    }

    /// <summary>
    /// Called when nest is just bought.
    /// </summary>
    private void ItemBought()
    {
        Managers.Player.TriggerPopulationChanged();
        Managers.Objects.CreatureManager.CheckGnomes();
    }

    /// <summary>
    /// Called when nest is just sold.
    /// </summary>
    private void ItemSold()
    {
        if (Creature != null)
        {
            Managers.Objects.CreatureManager.UnregisterCreature(Creature.GetComponent<AbstractCreatureCoordinator>());
            Creature.GetComponent<AbstractCreatureCoordinator>().BeingSold();
        }
        // Detaching removes the nest from the CreatureNests group.
        transform.parent = null;

        // Reads Creature again; a nest with no creature yields a null coordinator.
        AbstractCreatureCoordinator creature = Creature != null ? Creature.GetComponent<AbstractCreatureCoordinator>() : null;
        // Population drops for any non-gnome, and for a gnome only while other gnomes remain after
        // unregistering.
        if (!(creature is GnomeCoordinator) || Managers.Objects.CreatureManager.NumberOfGnomes() > 0)
        {   
            Managers.Player.EditCavePopulation--;
        }

        Managers.Player.TriggerPopulationChanged();
        Managers.Objects.CreatureManager.CheckGnomes();
    }

    /// <summary>
    /// Called when nest buying is just cancelled.
    /// </summary>
    private void ItemBuyingCancelled()
    {
        // Cancelling skips the population changes, since a cancelled purchase never added to
        // population.
        if (Creature != null)
        {
            Managers.Objects.CreatureManager.UnregisterCreature(Creature.GetComponent<AbstractCreatureCoordinator>());
            Creature.GetComponent<AbstractCreatureCoordinator>().BeingSold();
        }
        transform.parent = null;
    }
}
