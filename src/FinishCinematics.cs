/*
 * Final cinematic step: does nothing on activation and loads the scene named by nextLevelName when
 * deactivated.
 */
using UnityEngine;

public class FinishCinematics : AbstractCinematicsEvent
{
    public string nextLevelName = "Map"; // set in editor

    protected override void OnActiveMe(ICinematicsContext context)
    {
    }

    protected override void OnDeactiveMe(ICinematicsContext context)
    {
        Application.LoadLevel(nextLevelName);
    }
}
