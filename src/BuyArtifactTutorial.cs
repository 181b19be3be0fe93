/*
 * Arrow tutorial that advances once the given place's artifact is upgraded. While it waits, the
 * jewelery GUI stays disabled and the place stays enabled.
 */
using UnityEngine;

public class BuyArtifactTutorial : ArrowTutorial
{
	public ArtifactPlace place;

	protected override void HookMe()
	{
		place.ArtifactScript.ArtifactUpgraded += ArtifactUpgraded;
		Managers.Gui.DisableJeweleryGUI();
		place.Enable(true);
	}
	
	protected override void UnHookMe()
	{
		Managers.Gui.EnableJeweleryGUI();
		place.ArtifactScript.ArtifactUpgraded -= ArtifactUpgraded;
	}
	
	private void ArtifactUpgraded(Artifact artifact, PRODUCT_LVL lvl)
	{
		MoveNext();
	}
}
