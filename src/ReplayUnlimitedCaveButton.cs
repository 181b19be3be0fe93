/*
 * Shows a cave's replay button only while the save data marks that chapter as entered. It
 * refreshes one frame after loading finishes, and whenever the map manager reports a replay reset
 * of the same chapter.
 */
using UnityEngine;
using System.Collections;

public class ReplayUnlimitedCaveButton : MonoBehaviour {

	public int chapterIndex;

	private UIButton button;

	
	private void  Start () {
		button = GetComponentInChildren<UIButton>();

		MapUnlimitedManager.Instance.CaveChangedEvent += CaveChanged;
		
		SaveGameManager.instance.CallWhenDoneLoading( LoadingDone );
	}

	private void CaveChanged( int index ) {
		if ( index == this.chapterIndex ) {
			Refresh();
		}
	}

	private void LoadingDone() {
		StartCoroutine( LoadingDoneCoroutine() );
	}

	private IEnumerator LoadingDoneCoroutine() {
		// Delays the first refresh by one frame after loading completes.
		yield return 0;
		Refresh();
	}
	
	public void Refresh() {
		RefreshVisibility();
	}

	public void RefreshVisibility() {
		bool inCave = SaveDataContainer.Instance.IsInCave( chapterIndex );
		gameObject.SetActiveRecursively( inCave );
	}

	public void SetEnabled( bool enabled ) {
		button.controlIsEnabled = enabled;
	}
}
