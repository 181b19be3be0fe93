/*
 * Reward that ends a chapter: ApplyReward sends CHAPTER_DONE to chapterDoneFSM, the immediate path
 * does nothing, and EndChapter reports completion to the cave game manager.
 */
using UnityEngine;

public class ChapterDoneReward : AbstractBoardReward {
	
	public PlayMakerFSM chapterDoneFSM;
	
	public override void ApplyReward() {
		chapterDoneFSM.Fsm.Event("CHAPTER_DONE");
	}
	
	public override void ApplyRewardImmediately() {
		
	}
	
	public void EndChapter() {
		Managers.Objects.CaveGameManager.ChapterDone();
	}
}
