/*
 * Scene slot holding at most one product object. It raises PlaceFilled when a non-null object is
 * assigned and PlaceEmptied, carrying the removed object, when the slot is set to null.
 */
using UnityEngine;

public class ProductPlace : MonoBehaviour
{
    public event PlaceHandler PlaceEmptied;
    public event PlaceHandler PlaceFilled;

    private GameObject product;
    public GameObject Product
    {
        get { return product; }
        set
        {
            if (value == null)
            {
                // The old object is kept so PlaceEmptied can pass it after the slot is already
                // empty; listeners see Empty as true.
                GameObject gameObj = product;
                product = value;
                if (PlaceEmptied != null)
                    PlaceEmptied(gameObj);
            }
            else
            {
                // Assigning over an existing product replaces it without raising PlaceEmptied for
                // the old one.
                product = value;
                if (PlaceFilled != null)
                    PlaceFilled(product);
            }
            
        }
    }

    public bool Empty
    {
        get { return product == null; }
    }

    void OnDrawGizmos()
    {
        Gizmos.DrawIcon(transform.position, "productGizmo.png");
    }

    //delegates

    public delegate void PlaceHandler(GameObject product);
}
