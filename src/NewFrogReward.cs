/*
 * Item reward that unlocks the frog through both apply paths; its display comes from
 * NewItemReward.
 */
using UnityEngine;

public class NewFrogReward : NewItemReward {

	public override void ApplyReward ()
	{
		Managers.Player.FrogEnabled = true;
	}

	public override void ApplyRewardImmediately ()
	{
		Managers.Player.FrogEnabled = true;
	}
}
