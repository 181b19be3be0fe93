/*
 * Chooses food for a hungry dragon: it asks the food manager for the closest food no other dragon
 * has chosen, marks it chosen and sends FoodFound to the dragon's components. When its target
 * vanishes, it retargets or sends FoodLost.
 */
using UnityEngine;

[RequireComponent(typeof(HungerScript))]
public class FoodHunter : MonoBehaviour {
    private HungerScript hunger;

    private FoodScript targetFood;

    private bool Hungry { get { return hunger.IsHungry; } }
    public FoodScript TargerFood {
        get { return targetFood; }
    }

    private void Start() {
        hunger = GetComponent<HungerScript>();
    }

    private FoodScript TryToFindFood() {
        FoodScript f = null;
        if (Managers.Food.ContainsFood()) {
            GameObject g = Managers.Food.GetClosestNonChosenFoodFirst(transform.position);
            if (g != null) {
                f = g.GetComponent<FoodScript>();
                f.SetChosenByAnyDragon(true);
            }            
        }
        return f;
    }

    public void LookForFood() {
        targetFood = TryToFindFood();
        if (targetFood != null) SendMessage("FoodFound", targetFood.gameObject);
    }

    public void ReleaseTargetFood() {
        targetFood = null;
    }

    public bool HasTargetFood() {
        return targetFood != null;
    }

    public void FoodCreated() {
        if (Hungry) LookForFood();
    }

    /// <summary>
    /// Only the loss of this dragon's own target matters; food taken away from other dragons is
    /// ignored.
    /// </summary>
    public void FoodVanished(FoodScript food) {
        if (!Hungry) return;
        if(food.Equals(targetFood)) {
            targetFood = TryToFindFood();
            if (targetFood != null) SendMessage("FoodFound",targetFood.gameObject);
            else SendMessage("FoodLost");
        }
    }
}
