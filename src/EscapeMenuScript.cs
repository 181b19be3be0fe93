/*
 * Toggles the escape menu with the Cancel input or from other buttons, but the Cancel input is
 * ignored in edit mode. Opening shows the menu, enlarges a collider to block the cave and raises
 * GamePauseEvent(true), while the actual pause trigger fires one second later. Closing cancels a
 * pending pause, sends the off trigger at once, hides the blocker and raises
 * GamePauseEvent(false).
 */
using System.Collections;
using UnityEngine;

public class EscapeMenuScript : MonoBehaviour
{
    public delegate void GamePauseHandler(bool paused);
    public event GamePauseHandler GamePauseEvent;

    private TransitionScript transition;
    private ManualTrigger triggerPause;
    private ChangeTimeScaleAction timeScaleAction;
    /// <summary>
    /// Set while a pause is pending; Unpause clears it so a pause still waiting for its second is
    /// dropped.
    /// </summary>
    private bool shouldPause = false;

    public BoxCollider caveBlocker;
    /// <summary>
    /// Size of the blocking collider while the menu is open.
    /// </summary>
    public Vector3 caveBlockerSize = new Vector3(35, 0.1f, 60);
    public Vector3 caveBlockerPosition = new Vector3(0, 5, -10);

    private void Start()
    {
        transition = GetComponent<TransitionScript>();
        triggerPause = GetComponent<ManualTrigger>();
        timeScaleAction = GetComponent<ChangeTimeScaleAction>();
        // The blocker starts out of the way until the menu opens.
        DisableCaveBlocker();
    }
    private void Update()
    {
        if (Input.GetButtonDown("Cancel"))
        {
            TryToTriggerMenuButNoInEditMode();
        }
    }

    public void TriggerEscapeMenu()
    {
        // The transition's shown state decides whether this call opens or closes the menu.
        if (transition.IsShown)
        {
            Unpause();
            transition.Hide();
            DisableCaveBlocker();
            TriggerGamePauseEvent(false);
        }
        else
        {
            transition.Show();
            Pause();
            EnableCaveBlocker();
            TriggerGamePauseEvent(true);
        }
    }
    public void TryToTriggerMenuButNoInEditMode()
    {
        if (Managers.Objects.EditManager.InEditMode == false)
        {
            TriggerEscapeMenu();
        }
    }
    private void Pause()
    {
        StartCoroutine(PauseCoroutine());
    }
    private IEnumerator PauseCoroutine()
    {
        shouldPause = true;
        // Waits one second before pausing; closing the menu in that second clears the flag and
        // cancels the pause.
        yield return new WaitForSeconds(1f);
        if (shouldPause)
        {
            // Pausing changes time scale gradually, while Unpause turns this off so resuming is
            // immediate.
            timeScaleAction.changeGradually = true;
            triggerPause.SendTriggerOnManually();
        }
    }
    private void Unpause()
    {
        timeScaleAction.changeGradually = false;
        triggerPause.SendTriggerOffManually();
        shouldPause = false;
    }

    private void DisableCaveBlocker()
	{
		// Shrinks the blocker to almost nothing and moves it to y = 100 so it stops catching
		// clicks in the cave.
		caveBlocker.size = new Vector3(0.01f, 0.01f, 0.01f);
        caveBlocker.transform.position = new Vector3(0, 100, 0);
	}
	private void EnableCaveBlocker()
	{
		caveBlocker.size = caveBlockerSize;
        // Uses local position here, while disabling sets a world position.
        caveBlocker.transform.localPosition = caveBlockerPosition;
	}

    private void TriggerGamePauseEvent(bool paused)
    {
        if (GamePauseEvent != null)
        {
            GamePauseEvent(paused);
        }
    }
}
