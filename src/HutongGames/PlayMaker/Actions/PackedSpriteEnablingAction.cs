/*
 * PlayMaker action that enables or disables PackedSprite components, either the one given or all
 * of those under parentObject, and then finishes at once.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("BrivaVia")]
	public class PackedSpriteEnablingAction : FsmStateAction
	{
		public PackedSprite pSprite;
		public GameObject parentObject;
		public bool enable = true;

		public override void OnEnter()
		{
			// parentObject is used only when pSprite is null.
			if (pSprite != null) {
				EnablePackedSprite(enable);
			} else {
				EnableGameObject(enable);
			}
			
			Finish();
		}

		public override void Reset()
		{
			pSprite = null;
			parentObject = null;
			enable = true;
		}
		
		private void EnablePackedSprite(bool enabled)
		{
			pSprite.enabled = enabled;
		}
		
		private void EnableGameObject(bool enabled) {
			// Inactive children are skipped, because GetComponentsInChildren is called with no
			// argument.
			foreach (PackedSprite sprite in parentObject.GetComponentsInChildren<PackedSprite>()) {
				sprite.enabled = enabled;
			}
		}
	}
}
