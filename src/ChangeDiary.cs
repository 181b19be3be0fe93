/*
 * Diary step: activation waits diaryVisualDelay seconds, then spawns the diary prefab into the
 * shared context and plays the diary sound; deactivation clears it only if autoRemoveDiary is set.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(ManualTrigger))]
public class ChangeDiary : AbstractCinematicsEvent
{
    public float diaryVisualDelay;
    public GameObject diaryPrefab; // set in editor
    public bool autoRemoveDiary;

    protected override void OnActiveMe(ICinematicsContext context)
    {
        StartCoroutine(OnActiveMeCoroutine(context));
    }

    private IEnumerator OnActiveMeCoroutine(ICinematicsContext context)
    {
        yield return new WaitForSeconds(diaryVisualDelay);

        context.Diary = (GameObject)Instantiate(diaryPrefab);

        AudioMapManager.GetInstance().dairyChange.Play();
    }

    protected override void OnDeactiveMe(ICinematicsContext context)
    {
        // When false, the diary stays in the context for later events.
        if (autoRemoveDiary)
        {
            context.Diary = null;
        }
    }
}
