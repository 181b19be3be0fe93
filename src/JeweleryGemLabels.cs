/// <summary>
/// Groups the gem labels. labels and gemLabelParticles are parallel arrays matched by index. It
/// looks up a label by gem type for prices, refreshes all labels together, and launches a per-type
/// particle effect from a label toward a world target.
/// </summary>
public class JeweleryGemLabels : UnityEngine.MonoBehaviour {
    public JeweleryGemLabel[] labels;
    public UnityEngine.Transform[] gemLabelParticles;

    /// <summary>
    /// Returns the first label of the given type, or -1 when none matches.
    /// </summary>
    private int GetLabelIndexByType(GEM_TYPE type) {
        for (int i = 0; i < labels.Length; i++) {
            if (labels[i].type == type) {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Expects a label for the type; a -1 index cannot be used as an array position.
    /// </summary>
    public int GetPriceByType(GEM_TYPE type) {
        return labels[GetLabelIndexByType(type)].price;
    }

    public void UpdateJeweleryGems() {
        foreach (JeweleryGemLabel label in labels) {
            label.UpdateStatus();
        }
    }

    public void CreateGemParticles(GEM_TYPE type, UnityEngine.Vector3 target) {
        if (GameUtils.PARTICLES_ON) {
            int index = GetLabelIndexByType(type);
            if (index == -1) {
                return;
            }

            UnityEngine.Vector3 from = labels[index].transform.position;

            UnityEngine.Transform particlesPrefab = gemLabelParticles[index];
            // Spawned at the label's position, shifted by -7 on z.
            UnityEngine.Transform particles = PoolManager.Pools["Particles"].Spawn(particlesPrefab, from + new UnityEngine.Vector3(0f,0f,-7f), UnityEngine.Quaternion.identity);

            PlayMakerFSM fsm = particles.GetComponent<PlayMakerFSM>();
            // ON_SPAWNED goes first so the FSM initialises, then the target is stored, and FLY
            // goes last so the flight reads the new target.
            fsm.Fsm.Event("ON_SPAWNED");
            fsm.FsmVariables.GetFsmVector3("target").Value = target;
            fsm.Fsm.Event("FLY");
        }
    }
}
