/*
 * PlayMaker action that sets a camera's orthographicSize from an FSM float, either once on entry
 * or every frame. The target is the FSM owner or a chosen object; a missing object is skipped
 * silently and a missing camera logs an error.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("BrivaVia")]
	[Tooltip("Sets Size used by the Camera.")]
	public class ChangeCameraSize : FsmStateAction
	{
		[CheckForComponent(typeof(Camera))]
		[RequiredField]
		public FsmOwnerDefault gameObject;
		[RequiredField]
		public FsmFloat size;
		public bool everyFrame;
		

		public override void Reset()
		{
			gameObject = null;
			size = 10f;
			everyFrame = false;
		}

		public override void OnEnter()
		{
			DoSetCameraSize();
			
			// With everyFrame the action keeps running, so OnUpdate reapplies size and follows
			// changes to the variable.
			if (!everyFrame)
			{
				Finish();
			}
		}
		
		public override void OnUpdate()
		{
			DoSetCameraSize();
		}
		
		void DoSetCameraSize()
		{
			var go = gameObject.OwnerOption == OwnerDefaultOption.UseOwner ? Owner : gameObject.GameObject.Value;
			if (go == null)
			{
				return;
			}


			var theCamera = go.camera;
			if (theCamera == null)
			{
				LogError("Missing Camera Component!");
				return;
			}


			// orthographicSize is half the view height in world units and only matters for an
			// orthographic camera.
			theCamera.orthographicSize = size.Value;
		}

	}
}
