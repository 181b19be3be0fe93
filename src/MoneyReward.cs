/*
 * Board reward that adds moneyToReward to the player's money when applied; the immediate path is
 * InfoReward's empty one.
 */
using UnityEngine;

public class MoneyReward : InfoReward {

	public int moneyToReward = 100;

	public override void ApplyReward ()
	{
		Managers.Player.Money += moneyToReward;
	}
}
