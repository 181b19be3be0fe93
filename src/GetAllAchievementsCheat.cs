/*
 * While activated, pressing the 2 key writes 99999 into every counted achievement stat below and
 * sets every flag achievement to true, on the instance that AchievementManager.GetInstance
 * returns.
 */
using UnityEngine;

public class GetAllAchievementsCheat : AbstractCheat {
	
	public GetAllAchievementsCheat() {
	}
	
	private void Update() {
		if (Activated) {
			if (Input.GetKeyDown("2")) {
				// These are plain assignments, not additions, so a count that is already above
				// 99999 drops to 99999.
				AchievementManager.GetInstance().GemsCollected = 99999;
				AchievementManager.GetInstance().MoneyEarned = 99999;
				AchievementManager.GetInstance().JewelsForged = 99999;
				AchievementManager.GetInstance().TrollKills = 99999;
				AchievementManager.GetInstance().DebrisRemoved = 99999;
				AchievementManager.GetInstance().GemsUsedInNight = 99999;
				AchievementManager.GetInstance().MoneyEarnedInNight = 99999;
				AchievementManager.GetInstance().NoDragonDeathInDays = 99999;
				AchievementManager.GetInstance().CavePopulation = 99999;
				AchievementManager.GetInstance().HeroesChainedInRow = 99999;
				AchievementManager.GetInstance().WormFound = true;
				AchievementManager.GetInstance().VoodooDoll = true;
				AchievementManager.GetInstance().GameCompleted = true;
				AchievementManager.GetInstance().BonusLevelCompleted = true;
				AchievementManager.GetInstance().Mode1UnlockedAchievement = true;
				AchievementManager.GetInstance().Mode2UnlockedAchievement = true;
			}
		}
	}
}
