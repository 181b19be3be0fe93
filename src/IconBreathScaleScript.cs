/*
 * On start, plays IconBubble once and queues breathScale to loop after it.
 */
using UnityEngine;

public class IconBreathScaleScript : MonoBehaviour
{
	void Start ()
	{
        animation["IconBubble"].wrapMode = WrapMode.Once;
        animation["breathScale"].wrapMode = WrapMode.Loop;
		animation.Play("IconBubble");	
		animation.PlayQueued("breathScale");
	}
}
