/*
 * Item reward that unlocks the whisp through both apply paths; its display comes from
 * NewItemReward.
 */
using UnityEngine;

public class NewWhispReward : NewItemReward {

	public override void ApplyReward ()
	{
		Managers.Player.WhispEnabled = true;
	}

	public override void ApplyRewardImmediately ()
	{
		Managers.Player.WhispEnabled = true;
	}

}
