/*
 * At Start, sets the playback speed of every animation state on this object and its children.
 */
using UnityEngine;

public class AnimationSpeedChanger : MonoBehaviour {

	public float speed = 1;
	void Start () {
		Animation[] anims = GetComponentsInChildren<Animation>();
		foreach(Animation animation in anims)
		{
			foreach(AnimationState aState in animation)
			{
				aState.speed = speed;
			}
		}
	}
}
