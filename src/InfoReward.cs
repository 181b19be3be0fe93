/*
 * Board-only reward: it shows the inherited board, grants nothing, and leaves ApplyReward for
 * subclasses to override.
 */
using UnityEngine;

public class InfoReward : AbstractBoardReward {
	
	public override void ApplyReward() {
		
	}
	
	public override void ApplyRewardImmediately ()
	{
		
	}
}
