/*
 * PlayMaker action that sets one achievement flag when its state is entered and then finishes at
 * once.
 */
using HutongGames.PlayMaker;
using UnityEngine;
using HutongGames.PlayMaker.Actions;

[ActionCategory("BrivaVia")]
public class EarnAchievementAction : FsmStateAction {

	public enum ACHIEVEMENT {
		BONUS_1_COMPLETED,
		GAME_COMPLETED
	};
	
	public ACHIEVEMENT achievementToEarn = ACHIEVEMENT.BONUS_1_COMPLETED;
	
	public override void OnEnter()
	{
		// Only the two listed values set a flag, and the chosen flag is only ever set to true
		// here.
		if (achievementToEarn == ACHIEVEMENT.BONUS_1_COMPLETED) {
			Managers.Objects.Achievements.BonusLevelCompleted = true;
		} else if (achievementToEarn == ACHIEVEMENT.GAME_COMPLETED) {
			Managers.Objects.Achievements.GameCompleted = true;
		}
		Finish();
	}

	public override void Reset()
	{
		// Reset restores the same default as the field initializer.
		achievementToEarn = ACHIEVEMENT.BONUS_1_COMPLETED;
	}
	
}
