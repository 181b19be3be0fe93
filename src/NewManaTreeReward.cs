/*
 * Item reward that unlocks the mana tree through both apply paths; its display comes from
 * NewItemReward.
 */
using UnityEngine;

public class NewManaTreeReward : NewItemReward {


	public override void ApplyReward ()
	{
		Managers.Player.ManaTreeEnabled = true;
	}

	public override void ApplyRewardImmediately ()
	{
		Managers.Player.ManaTreeEnabled = true;
	}
}
