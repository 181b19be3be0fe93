/*
 * Tests the expert star for quests with a day limit: its gold and silver labels, the days-left
 * text, the events sent to its FSM and the stars kept in the save. NewChapter makes a fresh
 * profile and a scene whose quests are money quests with the given limits. Play adds the FSM, and
 * Night starts the night from its button. The scene builder is registered rather than run once, so
 * a reloaded save is built the same way.
 */
using System;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The expert star (ExpertStarsManager): gold while a quest is within its day limit,
	/// silver past it, a star counted and saved for a quest finished in time.</summary>
	public class ExpertStarsTests
	{
		private static ExpertStarsManager Stars
		{
			get { return Managers.Objects.ExpertStarsManager; }
		}

		/// <summary>The FSM that the star's labels run (ExpertStarsManager.fsms).</summary>
		private static PlayMakerFSM Fsm
		{
			get { return Stars.fsms[0]; }
		}

		/// <summary>A new game in the scene "Cave1" of the profile Ann, its quests money quests with these day limits for
		/// the expert star; more runs in the scene's build (again when a save is loaded).</summary>
		internal static Cave NewChapter(Action<Cave> more, params int[] daysForExpert)
		{
			World.Fresh();
			SaveGameMaster.CreateProfile("Ann");
			SaveGameMaster.SetActiveProfile("Ann");
			Cave.Register("Cave1", true, delegate(Cave c)
			{
				QuestManager quests = UnityEngine.Object.FindObjectOfType(typeof(QuestManager)) as QuestManager;
				// One money quest per limit, in the given order, replaces the scene's quest list.
				quests.quests = Array.ConvertAll(daysForExpert, delegate(int days)
				{
					MakeMoneyQuest quest = Cave.Child(quests.transform, "Quest" + days).AddComponent<MakeMoneyQuest>();
					quest.daysForExpert = days;
					return (AbstractQuest)quest;
				});
				// Stands for the quest board (QuestDisplayer), which listens to the quest's progress.
				quests.QuestProgressChanged += delegate { };
				more(c);
			});
			Application.LoadLevel("Cave1");
			// The 2 s run lets the loaded scene finish building, and Cave.Last is the cave it
			// made.
			World.Run(2f);
			return Cave.Last;
		}

		/// <summary>NewChapter, with the star's FSM (ExpertStarsManager.fsms) on the manager's object.</summary>
		private static Cave Play(Action<ExpertStarsManager> inspector, params int[] daysForExpert)
		{
			return NewChapter(delegate(Cave c)
			{
				ExpertStarsManager stars = UnityEngine.Object.FindObjectOfType(typeof(ExpertStarsManager)) as ExpertStarsManager;
				stars.fsms = new PlayMakerFSM[] { stars.gameObject.AddComponent<PlayMakerFSM>() };
				inspector(stars);
			}, daysForExpert);
		}

		internal static void Night(Cave c)
		{
			EZHost.Click(c.StartNightButton.GetComponent<UIButton>());
			World.Run(0.1f);
		}

		private static string Text(GameObject label)
		{
			return label.GetComponent<SpriteText>().Text;
		}

		private static int Count(string fsmEvent)
		{
			// Counts how many times one event reached the star's FSM, so tests can check that
			// events are not repeated.
			return Fsm.Fsm.EventsSent.FindAll(e => e == fsmEvent).Count;
		}

		[Fact]
		public void AQuestFinishedWithinItsDaysEarnsAGoldStarThatIsSavedAndALateOneDropsToSilver()
		{
			// Limits 2 and 0 make two quests, so the summary starts at 0 stars of 2.
			Cave c = Play(s => { }, 2, 0);
			Assert.Equal("0/2", Text(Stars.starsSummary));
			QuestManager quests = Managers.Objects.QuestManager;

			quests.StartNextQuest();
			Assert.True(Stars.goldExpertLabel.active);
			Assert.False(Stars.silverExpertLabel.active);
			Assert.Equal("2 days left", Text(Stars.goldLabelText));
			Assert.Equal("Days left: 2", Text(Stars.goldLabelTextReversed));
			Assert.Equal(1, Count("NEW_QUEST_EVENT"));
			c.StartDay();
			Night(c);
			Assert.Equal(1, c.DayCounter.Day);
			// A full day and night count down one day: 2 left becomes 1.
			Assert.Equal("1 day left", Text(Stars.goldLabelText));

			// Finishing within the limit stores a star for cave 1 and starts the next quest, whose
			// limit of 0 turns the star silver the following day.
			quests.ResolveQuest();
			Assert.Equal(1, c.SaveData.ExpertStarsCave(1));
			Assert.Equal(1, Count("EXPERT_ACCOMPLISHED_EVENT"));
			Assert.Equal(2, Count("NEW_QUEST_EVENT"));
			Assert.Equal("0 days left", Text(Stars.goldLabelText));
			c.StartDay();
			Assert.False(Stars.goldExpertLabel.active);
			Assert.True(Stars.silverExpertLabel.active);
			Assert.True(Stars.silverLabelText.active);
			Assert.False(Stars.goldLabelText.active);
			Night(c);
			c.StartDay();
			Night(c);
			// The failed event is sent once, not on every later night, and a quest finished late
			// adds no star.
			Assert.Equal(1, Count("EXPERT_FAILED_EVENT"));
			Assert.True(Stars.silverExpertLabel.active);

			quests.ResolveQuest();
			Assert.Equal(1, c.SaveData.ExpertStarsCave(1));
			Assert.Equal(1, Count("EXPERT_ACCOMPLISHED_EVENT"));

			// Reloading builds a new cave that reads the saved star, giving 1/2, and keeps the
			// second quest silver.
			GameUtils.LoadGameChapter(1);
			World.Run(2f);
			Assert.NotSame(c, Cave.Last);
			Assert.Equal("1/2", Text(Stars.starsSummary));
			Assert.True(Stars.silverExpertLabel.active);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void ARestoredGameKeepsTheSavedDayLimitRatherThanCountingFromTheRestartedQuest()
		{
			Cave c = Play(s => { }, 3);
			Managers.Objects.QuestManager.StartNextQuest();
			c.StartDay();
			Night(c);
			c.StartDay();
			Night(c);
			Assert.Equal("1 day left", Text(Stars.goldLabelText));

			GameUtils.LoadGameChapter(1);
			World.Run(2f);
			// The reload restores day 2 and the saved "1 day left"; counting from the restarted
			// quest would show 3.
			Assert.Equal(2, Cave.Last.DayCounter.Day);
			Assert.True(Stars.goldExpertLabel.active);
			Assert.Equal("1 day left", Text(Stars.goldLabelText));
			Assert.Equal("0/1", Text(Stars.starsSummary));
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void WithoutExpertStarsTheSummaryHidesAndTheStarIsSilverFailedAndEarnsNothing()
		{
			Cave c = Play(s => s.useExpertStars = false, 5);
			Assert.False(Stars.starsSummary.active);
			Assert.True(Stars.silverExpertLabel.active);
			Assert.False(Stars.goldExpertLabel.active);
			// With expert stars off, the FSM gets one failed event at load, and finishing a quest
			// earns nothing and sends no further events.
			Assert.Equal(new[] { "EXPERT_FAILED_EVENT" }, Fsm.Fsm.EventsSent);

			Managers.Objects.QuestManager.StartNextQuest();
			Managers.Objects.QuestManager.ResolveQuest();
			Assert.Equal(0, c.SaveData.ExpertStarsCave(1));
			Assert.Equal(new[] { "EXPERT_FAILED_EVENT" }, Fsm.Fsm.EventsSent);
			Assert.Empty(Host.Errors);
		}
	}
}
