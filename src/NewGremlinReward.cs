/*
 * Item reward that unlocks the gremlin through both apply paths; its display comes from
 * NewItemReward.
 */
using UnityEngine;

public class NewGremlinReward : NewItemReward {


	public override void ApplyReward ()
	{
		Managers.Player.GremlinEnabled = true;
	}
	
	public override void ApplyRewardImmediately ()
	{
		Managers.Player.GremlinEnabled = true;
	}
}
