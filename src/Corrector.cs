/*
 * Pulls mana trees back near their parent's origin along x. CaveGameManager calls Correct after
 * each day and night start. Each tree's local x is shifted 50 toward zero until its absolute value
 * is below 30.
 */
using UnityEngine;

public class Corrector : MonoBehaviour
{
    private static Corrector instance = null;

    public static Corrector GetInstance()
    {
        if (instance == null)
        {
            instance = FindObjectOfType(typeof(Corrector)) as Corrector;
            if (instance == null)
            {
                Debug.LogError("No Corrector found!");
            }
        }
        return instance;
    }

    public void Correct()
    {
        CorrectManaTreesPositions();
    }

    private void CorrectManaTreesPositions()
    {
        foreach (ManaTree manaTree in Managers.Mana.GetAllManaTrees())
        {
            CorrectTransformsLocalPosition(manaTree.transform);
        }
    }

    private void CorrectTransformsLocalPosition(Transform t)
    {
        while(!IsTransformsLocalPositionInBounds(t, 30))
        {
            // Examples: 120 goes to 70, then 20; -75 goes to -25; 40 goes to -10. A step of 50 is
            // narrower than the 60-wide window, so a finite x always lands inside it.
            int moving = t.localPosition.x > 0 ? -50 : 50;
            Vector3 vec = t.localPosition;
            vec.x += moving;
            t.localPosition = vec;
        }
    }

    private bool IsTransformsLocalPositionInBounds(Transform t, int bounds)
    {
        // The comparison is strict, so 30 counts as out of bounds and moves to -20.
        return Mathf.Abs(t.localPosition.x) < Mathf.Abs(bounds);
    }
}
