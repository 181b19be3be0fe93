using HutongGames.PlayMaker;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class PlayMakerActionsTests
	{
		[Fact]
		public void EarnAchievementActionEnteredFromAStateSetsItsFlagAndFinishes()
		{
			World.Fresh();
			new GameObject("Managers").AddComponent<Managers>();
			AchievementManager achievements = new GameObject("AchievementManager").AddComponent<AchievementManager>();
			PlayMakerFSM fsm = new GameObject("Board").AddComponent<PlayMakerFSM>();
			fsm.Fsm.AddState("Idle").AddTransition("WIN", "Earn");
			fsm.Fsm.AddState("Earn", new EarnAchievementAction { achievementToEarn = EarnAchievementAction.ACHIEVEMENT.GAME_COMPLETED }).AddTransition("FINISHED", "Done");
			fsm.Fsm.AddState("Done");
			Host.Step(0.02f);

			fsm.Fsm.Event("WIN");

			Assert.True(achievements.GameCompleted);
			Assert.Equal("Done", fsm.Fsm.ActiveStateName);
		}
	}
}
