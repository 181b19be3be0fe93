/*
 * Item reward that unlocks the gnome through both apply paths; its display comes from
 * NewItemReward.
 */
using UnityEngine;

public class NewGnomeReward : NewItemReward {

	public override void ApplyReward ()
	{
		Managers.Player.GnomeEnabled = true;
	}

	public override void ApplyRewardImmediately ()
	{
		Managers.Player.GnomeEnabled = true;
	}
}
