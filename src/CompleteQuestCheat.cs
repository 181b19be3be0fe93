/*
 * While activated, each press of F8 calls the quest manager's CheatQuestProgress.
 */
using UnityEngine;

public class CompleteQuestCheat : AbstractCheat {
	
	public CompleteQuestCheat() {
	}
	
	private void Update() {
		if (Activated) {
			if (Input.GetKeyDown("f8")) {
				Managers.Objects.QuestManager.CheatQuestProgress();
			}
		}
	}
}
