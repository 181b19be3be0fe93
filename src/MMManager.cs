/*
 * Keeps the two bonus-mode buttons and their lock sprites in line with achievement progress. It
 * refreshes them on startup and whenever a player is chosen.
 */
using UnityEngine;
using System.Collections;

public class MMManager : MonoBehaviour {

	public UIButton mode1Button;
	public UIButton mode2Button;	
	public PackedSprite lock1;
	public PackedSprite lock2;

	public PlayerChooserManager playerChooserManager;
	
	// Use this for initialization
	IEnumerator Start () {
		// Subscribing and the first refresh happen only after this 0.1 s delay. Chooser events
		// raised before then are not seen here.
		yield return new WaitForSeconds( 0.1f );
		
		playerChooserManager.PlayerDeletedEvent += PlayerDeleted;
		playerChooserManager.PlayerChosenEvent += PlayerChosen;
		
		RefreshBonusButtons();
	}

	void PlayerChosen( string player ) {
		RefreshBonusButtons();
	}

	void PlayerDeleted( string player ) {
	}
	
	/// <summary>
	/// Copies the achievement flags into the save data, then enables each button and hides its lock
	/// only when that mode is unlocked.
	/// </summary>
	public void RefreshBonusButtons() {
		SaveDataContainer.Instance.mode1Unlocked = AchievementManager.GetInstance().GameCompleted;
		SaveDataContainer.Instance.mode2Unlocked = AchievementManager.GetInstance().BonusLevelCompleted;
	
		mode1Button.controlIsEnabled = SaveDataContainer.Instance.mode1Unlocked;
		lock1.gameObject.SetActiveRecursively( !SaveDataContainer.Instance.mode1Unlocked );
		
		mode2Button.controlIsEnabled = SaveDataContainer.Instance.mode2Unlocked;
		lock2.gameObject.SetActiveRecursively( !SaveDataContainer.Instance.mode2Unlocked );
	}
}
