/*
 * Keeps a GUI bar showing collected gems as a fraction of total chest capacity, updated only when
 * the chest manager reports a gem count change.
 */
using UnityEngine;

public class GemProgressBarScript : MonoBehaviour
{
    private void Start()
    {
        Managers.Objects.ChestManager.GemCountChanged += GemCountChanged;
    }
    private void GemCountChanged()
    {
        int maxCount = Managers.Objects.ChestManager.GetOverallChestsCapacity();
        int count = Managers.Objects.ChestManager.GetOverallCollectedGemCount();
        float value = (float)count / (float)maxCount;
        // Clamped to 0..1; 30 collected gems with capacity 40 gives 0.75.
        value = Mathf.Clamp01(value);
        GetComponent<UIProgressBar>().Value = value;
    }
}
