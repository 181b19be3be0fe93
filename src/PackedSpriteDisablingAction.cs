/*
 * Enables or disables every PackedSprite component on this object and its children. By default on
 * disables them and off enables them; swapOnOff inverts both.
 */
using UnityEngine;

public class PackedSpriteDisablingAction : AbstractAction {
	
	public bool swapOnOff = false;
	
	protected override void DoTriggerOn ()
	{
		PackedSprite[] packedSprites = GetComponentsInChildren<PackedSprite>();
		foreach(PackedSprite packedSprite in packedSprites)
		{
			packedSprite.enabled = swapOnOff;
		}
	}
	protected override void DoTriggerOff ()
	{
		PackedSprite[] packedSprites = GetComponentsInChildren<PackedSprite>();
		foreach(PackedSprite packedSprite in packedSprites)
		{
			packedSprite.enabled = !swapOnOff;
		}
	}
}
