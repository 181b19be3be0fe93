/*
 * PlayMaker action that plays a named animation on a sprite, optionally from a random frame, and
 * can finish only after the animation's duration has passed. The coroutine runs on the sprite's
 * MonoBehaviour, and entries tags each run so that a later exit can void a pending wait.
 */
using System;
using HutongGames.PlayMaker;
using UnityEngine;
using System.Collections;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("BrivaVia")]
	public class PlaySpriteAnimation : FsmStateAction
	{
		[RequiredField]
		public AutoSpriteBase sprite;
		[RequiredField]
		public string animationName;
		public bool exitRevertsToStatic;
		public bool randomizeFirstFrame;
		public bool finishAfterAnimationDuration;
		private int entries;

		public override void OnEnter()
		{
			// Without finishAfterAnimationDuration the coroutine reaches no yield, so it finishes
			// within this call.
			sprite.StartCoroutine(OnEnterCoroutine(++entries));
			
		}

		private IEnumerator OnEnterCoroutine(int entry) {
			int firstFrame = randomizeFirstFrame ? GetRandomFrame() : 0;
			sprite.PlayAnim(animationName, firstFrame);
			if (finishAfterAnimationDuration) {
				yield return new WaitForSeconds(sprite.GetAnim(animationName).GetDuration());
			}
			// A wait that outlives its state, left or entered again since, finishes nothing.
			if (entry == entries) {
				Finish();
			}
		}

		public override void OnExit()
		{
			// Example: entering sets entries to 1 and starts run 1; leaving makes it 2, so run 1's
			// later check 1 == 2 fails.
			entries++;
			if (exitRevertsToStatic) {
				sprite.RevertToStatic();
			}
		}

		public override void Reset()
		{
			sprite = null;
			animationName = string.Empty;
			exitRevertsToStatic = false;
			randomizeFirstFrame = false;
		}
		
		private int GetRandomFrame() {
			int numberOfFrames = sprite.GetAnim(animationName).GetFrameCount();
			// Int Random.Range excludes its upper bound, so the start frame runs from 0 to the
			// frame count minus 1.
			return UnityEngine.Random.Range(0, numberOfFrames);
		}
		
	}
}
