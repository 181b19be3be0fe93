/*
 * Toggles edit mode on the edit manager each time the button is clicked.
 */
using UnityEngine;

public class EditButton : MonoBehaviour
{
    public void OnClick()
    {
        if (Managers.Objects.EditManager.InEditMode)
        {
            Managers.Objects.EditManager.ExitEditMode();
        }
        else
        {
            Managers.Objects.EditManager.EnterEditMode();
        }
    }
}
