/*
 * Arrow tutorial step that points at the first finished level-1 artifact and enables that
 * artifact's place while the rest of the jewelery GUI is disabled. It advances when that artifact
 * is upgraded.
 */
using UnityEngine;

public class UpgradeArtifact2Tutorial : ArrowTutorial
{
	public Vector3 artifactPlaceArrowOffset = new Vector3( 2, 3, 0);

	private Artifact tutorialArtifact;

	private Artifact FindTutorialArtifact()
	{
		return Managers.Objects.ProductHandler.GetComponent<ProductHandler>().GetFinishedArtifact(PRODUCT_LVL.LVL_1);
	}

	protected override void HookMe()
	{
		tutorialArtifact = FindTutorialArtifact();
		if( tutorialArtifact == null )
		{
			Debug.LogError("No finished tutorial artifact!!!?");
			// With no artifact, the step is skipped at once. tutorialArtifact stays null, which is
			// why UnHookMe checks it before unsubscribing.
			MoveNext();
			return;
		}
		SetArrowPosition( tutorialArtifact.Place.transform.localPosition + artifactPlaceArrowOffset );
		tutorialArtifact.ArtifactUpgraded += ArtifactUpgraded;
		Managers.Gui.DisableJeweleryGUI();
		tutorialArtifact.Place.Enable(true);		
		// The place is enabled, but its sell button stays off during this step.
		tutorialArtifact.Place.EnabledSellButton(false);
	}

	protected override void UnHookMe()
	{
		Managers.Gui.EnableJeweleryGUI();
		if( tutorialArtifact != null )
		{
			tutorialArtifact.ArtifactUpgraded -= ArtifactUpgraded;
		}
	}

	void ArtifactUpgraded( Artifact artifact, PRODUCT_LVL lvl )
	{
		MoveNext();
	}
}
