using UnityEngine;

/// <summary>
/// This script will modify the size of the root gameobject
/// </summary>
public class ViewModifier : MonoBehaviour {

	public float localModifier = 1;

	public void Start()
	{
		// Multiplies the authored scale. Example: VIEW_SCALE_MODIFIER 2 with localModifier 0.5
		// leaves it unchanged.
		transform.localScale *= GameUtils.VIEW_SCALE_MODIFIER * localModifier;
	}
}
