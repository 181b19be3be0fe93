/*
 * Toggles the escape menu on click without checking edit mode.
 */
using UnityEngine;

public class backScript : MonoBehaviour
{
    public void OnClick()
    {
        Managers.Gui.escapeMenu.TriggerEscapeMenu();
    }
}
