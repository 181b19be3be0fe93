/*
 * Item reward that unlocks the troll through both apply paths; its display comes from
 * NewItemReward.
 */
using UnityEngine;

public class NewTrollReward : NewItemReward {

	public override void ApplyReward ()
	{
		Managers.Player.TrollEnabled = true;
	}

	public override void ApplyRewardImmediately ()
	{
		Managers.Player.TrollEnabled = true;
	}

}
