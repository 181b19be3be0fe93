/*
 * An obsolete PlayMaker action. It plays a named sprite animation, optionally from a random first
 * frame, finishes after the animation's duration, and on exit can revert the sprite to static.
 */
using UnityEngine;
using System.Collections;
using HutongGames.PlayMaker;

[ActionCategory("BrivaVia")]
public class SpriteAnimation : FsmStateAction {
    [RequiredField]
    public AutoSpriteBase spriteToAnim;
    [RequiredField]
    public string animationName;
    public bool exitRevertsToStatic;

    public bool randomizeFirstFrame;


    public override void Reset() {
        spriteToAnim = null;
        animationName = string.Empty;
        exitRevertsToStatic = false;
        randomizeFirstFrame = false;
    }

    public override void OnEnter() {
        Debug.LogWarning("OBSOLETE: This BrivaVia FsmStateAction is obsolete. " +
            "Replace with 'PlaySpriteAnimation' fsm state action!");
        // The coroutine runs on the sprite's component, so it stops if that object is deactivated
        // or destroyed before Finish is reached.
        spriteToAnim.StartCoroutine(OnEnterCoroutine());
    }

    private IEnumerator OnEnterCoroutine() {
        int firstFrame = randomizeFirstFrame ? GetRandomFrame() : 0;
        spriteToAnim.PlayAnim(animationName, firstFrame);
        // Finish waits the full duration even when playback starts at a random later frame.
        yield return new WaitForSeconds(spriteToAnim.GetAnim(animationName).GetDuration());
        Finish();
    }

    public override void OnExit() {
        if (exitRevertsToStatic) {
            spriteToAnim.RevertToStatic();
        }
    }

    private int GetRandomFrame() {
        int count = spriteToAnim.GetAnim(animationName).GetFrameCount();
        // The int maximum is exclusive. For example, 8 frames give a start frame from 0 to 7.
        return Random.Range(0, count);
    }
}
