/*
 * Subtitle step: puts the configured key in the shared context while active, then blanks the
 * subtitles on deactivation.
 */
using UnityEngine;

public class ChangeSubtitles : AbstractCinematicsEvent
{
    public string subtitlesKey = string.Empty; // set in editor

    protected override void OnActiveMe(ICinematicsContext context)
    {
        context.Subtitles = this.subtitlesKey;
    }

    protected override void OnDeactiveMe(ICinematicsContext context)
    {
        context.Subtitles = string.Empty;
    }
}
