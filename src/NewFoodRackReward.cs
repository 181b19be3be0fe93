/*
 * Item reward that unlocks the food rack through both apply paths; its display comes from
 * NewItemReward.
 */
using UnityEngine;

public class NewFoodRackReward : NewItemReward {

	public override void ApplyReward ()
	{
		Managers.Player.FoodRackEnabled = true;
	}

	public override void ApplyRewardImmediately ()
	{
		Managers.Player.FoodRackEnabled = true;
	}
}
