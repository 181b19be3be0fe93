using UnityEngine;

/// <summary>
/// Makes an Area receive mouse clicks by sizing its BoxCollider to the area.
/// Sends "AreaClicked" message when clicked.
/// </summary>
[RequireComponent(typeof(Area))]
[RequireComponent(typeof(BoxCollider))]
public class ClickableArea : MonoBehaviour
{
    private BoxCollider boxCollider;
    private Area area;

    void Start()
    {
        boxCollider = gameObject.GetComponent<BoxCollider>();
        if (boxCollider == null)
        {
            Debug.LogError("Can not find BoxCollider");
        }

        area = gameObject.GetComponent<Area>();
        if (area == null)
        {
            Debug.LogError("Can not find Area");
        }

        if (boxCollider != null && area != null)
        {
            // Height 0.01 makes a flat click plane matching the Area's U by V size.
            boxCollider.size = new Vector3(area.sizeU, 0.01f, area.sizeV);
        }
    }

    void OnMouseDown()
    {
        // Other components on this GameObject receive "AreaClicked"; no receiver is not an error.
        SendMessage("AreaClicked", SendMessageOptions.DontRequireReceiver);
    }
}
