/*
 * Board reward that makes one more artifact available to the player when applied; the immediate
 * path grants nothing.
 */
using UnityEngine;

public class NewArtifactReward : InfoReward {

	public override void ApplyReward ()
	{
		Managers.Player.AddAvailableArtifact();
	}
}
