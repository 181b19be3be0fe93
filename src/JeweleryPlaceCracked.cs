/// <summary>
/// Offers to repair a broken slot for a fixed price. After the save game finishes loading, it waits
/// one frame, shows the price, and restores the slot again if restoredSave is already set. A paid
/// repair restores the linked place, hides this object and sets restoredSave. Without enough money
/// it spawns two GUI marker particles.
/// </summary>
public class JeweleryPlaceCracked : UnityEngine.MonoBehaviour {
    [UnityEngine.HideInInspector]
    public bool restoredSave = false;
    public ArtifactPlace place;
    public SpriteText priceText;
    public int price;

    void Start() {
        SaveGameManager.instance.CallWhenDoneLoading(LoadingDone);
    }

    private void LoadingDone() {
        StartCoroutine(LoadingDoneCoroutine());
    }

    /// <summary>
    /// Yielding one frame lets other load callbacks finish before restoredSave is read.
    /// </summary>
    private System.Collections.IEnumerator LoadingDoneCoroutine() {
        yield return 0;

        priceText.Text = string.Empty+price;

        if (restoredSave) {
            Restore();
        }
    }

    public void RestoreClicked() {
        // Money is checked before it is taken, so the balance cannot go below zero here.
        if (Managers.Player.Money >= price) {
            Managers.Player.Money -= price;
            Restore();
        } else {
            if (GameUtils.PARTICLES_ON) {
                UnityEngine.Vector3 position = new UnityEngine.Vector3(-110.7f, 9.2f, -10f);
                PoolManager.Pools["Particles"].Spawn(Managers.Prefabs.GUIMarker, position, UnityEngine.Quaternion.identity);

                position = transform.position + new UnityEngine.Vector3(0.5f, -2, -2);
                PoolManager.Pools["Particles"].Spawn(Managers.Prefabs.GUIMarker, position, UnityEngine.Quaternion.identity);
            }
        }
    }

    /// <summary>
    /// Restores the linked place, hides this cover and sets restoredSave.
    /// </summary>
    private void Restore() {
        place.Restore();
        gameObject.SetActiveRecursively(false);
        restoredSave = true;
    }
}
