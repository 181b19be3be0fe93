/*
 * PlayMaker action that turns mesh rendering on or off, either for one MeshRenderer or for every
 * MeshRenderer under parentObject, and then finishes at once.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("BrivaVia")]
	public class MeshRendererEnablingAction : FsmStateAction
	{
		public MeshRenderer mRenderer;
		public GameObject parentObject;
		public bool enable = true;

		public override void OnEnter()
		{
			// A set mRenderer wins; parentObject is used only when mRenderer is null.
			if (mRenderer != null) {
				EnableMeshRenderer(enable);
			} else {
				EnableGameObject(enable);
			}
			
			Finish();
		}

		public override void Reset()
		{
			mRenderer = null;
			parentObject = null;
			enable = true;
		}
		
		private void EnableMeshRenderer(bool enabled)
		{
			mRenderer.enabled = enabled;
		}
		
		private void EnableGameObject(bool enabled) {
			// GetComponentsInChildren includes parentObject itself but, called with no argument,
			// skips inactive children.
			foreach (MeshRenderer meshRenderer in parentObject.GetComponentsInChildren<MeshRenderer>()) {
				meshRenderer.enabled = enabled;
			}
		}
	}
}
