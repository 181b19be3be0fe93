/*
 * Keeps a GUI bar showing total food as a fraction of total rack capacity. It only updates on food
 * count change events, so until the first event it shows whatever it started with.
 */
using UnityEngine;

public class FoodProgressBarScript : MonoBehaviour
{
    private void Start()
    {
        Managers.Food.FoodCountChanged += FoodCountChanged;
    }
    private void FoodCountChanged()
    {
        int maxCount = Managers.Food.GetOverallFoodRacksCapacity();
        int count = Managers.Food.GetOverallFoodCount();
        float value = (float)count / (float)maxCount;
        // Clamped to 0..1; 12 food in racks holding 20 gives 0.6.
        value = Mathf.Clamp01(value);
        GetComponent<UIProgressBar>().Value = value;
    }
}
