/*
 * Shows how full one chest is, as a bar and a "gems/capacity" label. It redraws when a chest is
 * assigned and whenever the chest manager reports a gem count change. It subscribes to that event
 * when spawned from a pool and unsubscribes only after its despawn animation has finished.
 */
using System.Collections;
using UnityEngine;

public class ChestProgressScript : MonoBehaviour
{
    private Chest chest;
    private ProgressBarFiller progressFiller;
    private SpriteText text;

    public Chest Chest
    {
        get
        {
            return chest;
        }
        set
        {
            chest = value;
            // Assigning a chest redraws at once, so the bar never waits for the next gem event.
            Refresh();
        }
    }
    private void Awake()
    {
        // Caches the child bar and label used by every refresh.
        progressFiller = GetComponentInChildren<ProgressBarFiller>();
        text = GetComponentInChildren<SpriteText>();
    }
    private void OnSpawned()
    {
        // Pool spawn hook; pairs with the unsubscribe at the end of DespawnCoroutine.
        Managers.Objects.ChestManager.GemCountChanged += Refresh;
    }
    private void Refresh()
    {
        if (Chest == null)
        {
            // An unassigned instance ignores gem events.
            return;
        }
        int gems = Chest.GetNumberOfGemsInChest();
        int capacity = Chest.Capacity;
        // With 6 gems in a chest of 20, value is 0.3 and the label reads "6/20".
        float value = (float)gems / (float)capacity;
        progressFiller.SetValueGradually(value);
        text.Text = string.Empty + gems + "/" + capacity;
    }

    public static void RefreshAllChestProgresses()
    {
        // Refreshes every progress bubble under the GUI's chest-progress root, whether or not a
        // gem event fired.
        var items = Managers.Gui.chestProgresses.GetComponentsInChildren<ChestProgressScript>();
        foreach (var item in items)
        {
            item.Refresh();
        }
    }

    public void Despawn()
    {
        StartCoroutine(DespawnCoroutine());
    }
    private IEnumerator DespawnCoroutine()
    {
        animation.Play("bubbleDown");
        yield return new WaitForSeconds(animation["bubbleDown"].length);
        // Moves the object back under the pool's group before despawning it.
        transform.parent = PoolManager.Pools["Misc"].group;
        PoolManager.Pools["Misc"].Despawn(transform);
        Managers.Objects.ChestManager.GemCountChanged -= Refresh;
    }
}
