/*
 * Reward that sets the player's maximum artifact level to maxArtifactLvl when applied; this is an
 * assignment, so a lower value lowers it. The immediate path does nothing.
 */
using UnityEngine;

public class ProductReward : AbstractBoardReward {

	public PRODUCT_LVL maxArtifactLvl = PRODUCT_LVL.LVL_2;
	
	public override void ApplyReward() {
		Managers.Player.MaxArtifactLevel = maxArtifactLvl;
	}
	
	public override void ApplyRewardImmediately ()
	{
		
	}
}
