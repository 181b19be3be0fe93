/*
 * Holds the remaining medicament count and, on every set, shows it as text such as "3x" in a child
 * TextMesh.
 */
using UnityEngine;

public class SickIcon : MonoBehaviour {
    private int medicamentsLeft;

    public int MedicamentsLeft {
        get {
            return medicamentsLeft;
        }
        set {
            medicamentsLeft = value;
            GetComponentInChildren<TextMesh>().text = medicamentsLeft + "x";
        }
    }
}
