/*
 * Item reward that unlocks the chest through both apply paths; its display comes from
 * NewItemReward.
 */
using UnityEngine;

public class NewChestReward : NewItemReward {

	public override void ApplyReward ()
	{
		Managers.Player.ChestEnabled = true;
	}

	public override void ApplyRewardImmediately ()
	{
		Managers.Player.ChestEnabled = true;
	}
}
