/*
 * Item reward that unlocks the chef through both apply paths; its display comes from
 * NewItemReward.
 */
using UnityEngine;

public class NewChefReward : NewItemReward {

	public override void ApplyReward ()
	{
		Managers.Player.ChefEnabled = true;
	}

	public override void ApplyRewardImmediately ()
	{
		Managers.Player.ChefEnabled = true;
	}
}
