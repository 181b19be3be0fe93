/*
 * Drives the back button on the cave screen. It is shown and clickable at night, and hidden with
 * its collider shrunk during the day. A click leaves edit mode if needed and then toggles the
 * escape menu.
 */
using UnityEngine;

public class backButton : MonoBehaviour
{
    private Vector3 colliderSize;
    private BoxCollider bCollider;

    private void Start()
    {
        bCollider = GetComponent<BoxCollider>();
        // Remembers the original collider size so night can restore it.
        colliderSize = bCollider.size;
        Managers.Objects.CaveGameManager.DayStarted += DayStarted;
        Managers.Objects.CaveGameManager.NightStarted += NightStarted;
    }

    public void OnClick()
    {
        // Leaves edit mode before toggling the menu.
        if (Managers.Objects.EditManager.InEditMode)
        {
            Managers.Objects.EditManager.ExitEditMode();
        }

        Managers.Gui.escapeMenu.TriggerEscapeMenu();
    }

    private void DayStarted()
    {
        animation.Play("backButtonHide");
        // Shrinks the collider so the hidden button cannot be clicked during the day.
        bCollider.size = new Vector3(0.01f, 0.01f, 0.01f);
    }
    private void NightStarted()
    {
        animation.Play("backButtonShow");
        bCollider.size = colliderSize;
    }
}
