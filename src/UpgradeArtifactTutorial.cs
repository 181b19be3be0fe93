/*
 * Info tutorial that shows only after a chain of events: save loading ends, the player's max
 * artifact level rises above LVL_1, the game swaps away from the cave, and a finished level-1
 * artifact exists or is finished. Each handler unsubscribes itself before subscribing the next
 * one. done is a public field hidden in the inspector and marks the tutorial as shown.
 */
using UnityEngine;
using System.Collections;

public class UpgradeArtifactTutorial : InfoTutorial
{
	[HideInInspector]
	public bool done;

	protected bool Done
	{
		get { return done; }
		set { done = value; }
	}

	void Start()
	{
		SaveGameManager.instance.CallWhenDoneLoading(LoadingDone);
	}

	void LoadingDone()
	{
		StartCoroutine(LoadingDoneCoroutine());
	}

	IEnumerator LoadingDoneCoroutine()
	{
		// Waits one frame after the loading callback before reading Done.
		yield return null;

		if( !Done )
			Init();
	}

	void Init()
	{
		// If the max level is already above LVL_1 when loading ends, nothing is subscribed, so
		// this chain never starts in that session.
		if( Managers.Player.MaxArtifactLevel <= PRODUCT_LVL.LVL_1 )
			Managers.Player.MaxArtifactLevelChanged += MaxLevelChanged;
	}

	void MaxLevelChanged( PRODUCT_LVL newMax )
	{
		if( newMax > PRODUCT_LVL.LVL_1 )
		{
			Managers.Player.MaxArtifactLevelChanged -= MaxLevelChanged;
			Managers.Objects.CaveJewelerySwapManager.Swap += Swap;
		}
	}

	void Swap( bool toCave )
	{
		// Swaps into the cave are ignored and keep the subscription; only the first swap away from
		// the cave moves the chain on.
		if(!toCave)
		{
			Managers.Objects.CaveJewelerySwapManager.Swap -= Swap;
			if( ExistsFinishedArtifact() )
			{
				Show();
				Managers.Gui.DisableJeweleryGUI();
				Done = true;
			}
			else
			{
				// With no finished artifact yet, waits for the next finish event; that handler
				// shows the tutorial without checking the artifact's level.
				Managers.Objects.ProductHandler.GetComponent<ProductHandler>().ArtifactFinishedEvent += FirstArtifactFinished;
			}
		}
	}

	bool ExistsFinishedArtifact()
	{
		return Managers.Objects.ProductHandler.GetComponent<ProductHandler>().GetFinishedArtifact(PRODUCT_LVL.LVL_1) != null;
	}

	void FirstArtifactFinished( ArtifactPlace place, Artifact artifact )
	{
		Managers.Objects.ProductHandler.GetComponent<ProductHandler>().ArtifactFinishedEvent -= FirstArtifactFinished;
		Show();
		Managers.Gui.DisableJeweleryGUI();
		Done = true;
	}
}
