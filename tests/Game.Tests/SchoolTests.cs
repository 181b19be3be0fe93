using System;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The school (School, SchoolLearnButton, SchoolPrice, SchoolPrefabs, SubjectMatter).</summary>
	public class SchoolTests
	{
		/// <summary>A lesson's prefab: its learn button (UIButton calling Learn on SchoolLearnButton, with the FSM that
		/// plays the choice) set to grant the upgrade.</summary>
		private static GameObject Lesson(string name, Action<SchoolLearnButton> grants)
		{
			GameObject prefab = Host.NewPrefab(name);
			GameObject learn = Cave.Child(prefab.transform, "Learn");
			learn.AddComponent<BoxCollider>();
			SchoolLearnButton button = learn.AddComponent<SchoolLearnButton>();
			button.buyFsm = learn.AddComponent<PlayMakerFSM>();
			UIButton ui = learn.AddComponent<UIButton>();
			ui.scriptWithMethodToInvoke = button;
			ui.methodToInvoke = "Learn";
			grants(button);
			return prefab;
		}

		/// <summary>The school with one pool of lessons (the chest's B and C, the troll's B), their prefabs, and the
		/// prices of the first and later lessons.</summary>
		private static School Build(Cave c)
		{
			School school = GameObject.Find("School").GetComponent<School>();
			SubjectMatter pool = Cave.Child(school.transform, "Lessons").AddComponent<SubjectMatter>();
			pool.chestB = pool.chestC = pool.trollB = true;
			school.matters = new[] { pool };
			school.price.prices = new[] { 10, 20 };
			school.prefabs.chestB_Prefab = Lesson("ChestB", b => b.chest2 = true);
			school.prefabs.chestC_Prefab = Lesson("ChestC", b => b.chest3 = true);
			school.prefabs.trollB_Prefab = Lesson("TrollB", b => b.troll2 = true);
			return school;
		}

		private static SchoolLearnButton Button(string lesson)
		{
			GameObject learn = GameObject.Find(lesson + "(Clone)/Learn");
			return learn == null ? null : learn.GetComponent<SchoolLearnButton>();
		}

		private static void Learn(string lesson)
		{
			EZHost.Click(Button(lesson).gameObject);
			World.Run(0.1f);
		}

		[Fact]
		public void SundaySchoolOffersTwoLessonsAndLearningOneSetsItsUpgradeForItsPrice()
		{
			School school = null;
			Cave c = Cave.NewGame(delegate(Cave cave) { school = Build(cave); });
			c.DayCounter.Day = 6;
			c.StartDay();
			EZHost.Click(c.StartNightButton.GetComponent<UIButton>());
			World.Run(0.1f);
			Assert.True(Managers.Objects.SchoolCamera.enabled);
			Transform[] parents = { Button("ChestB").transform.parent.parent, Button("TrollB").transform.parent.parent };
			Assert.Contains(school.lecture1Parent, parents);
			Assert.Contains(school.lecture2Parent, parents);
			Assert.Null(Button("ChestC"));
			Assert.Equal("10", school.lecturePriceText.Text);
			Assert.True(school.priceDescription.active);

			Managers.Player.Essences = 15;
			Learn("ChestB");
			Assert.True(Managers.Player.Chest2Upgrade);
			Assert.False(Managers.Player.Troll2Upgrade);
			Assert.Equal(5, Managers.Player.Essences);
			Assert.True(Managers.Audio.Cash.isPlaying);
			Assert.Equal(new[] { "ITEM_CHOSEN" }, Button("ChestB").buyFsm.Fsm.EventsSent);
			Assert.Equal(new[] { "ITEM_NOT_CHOSEN" }, Button("TrollB").buyFsm.Fsm.EventsSent);
			Assert.NotNull(Button("ChestB").transform.parent.Find("schoolAGradePrefab(Clone)"));
			Assert.False(school.priceDescription.active);
			Assert.Equal(1, school.lecturesLearnt);
			Assert.Empty(Host.Errors);
		}

		/// <summary>Prices scale by the difficulty and follow the table by lessons learnt (its last price after its end);
		/// short of essences the lesson is refused with the deny sound and two markers; the C lesson comes once its B
		/// is learnt, and with nothing left to learn the school says so.</summary>
		[Fact]
		public void LessonsFollowThePriceTableAndThePoolAndAreRefusedWhenEssencesAreShort()
		{
			School school = null;
			Cave c = Cave.NewGame(delegate(Cave cave) { school = Build(cave); });
			c.SaveData.nightmare = true;
			Action week = delegate
			{
				Managers.Objects.CaveSchoolSwapManager.PrepareSchool();
				World.Run(0.1f);
			};
			week();
			Assert.Equal("15", school.lecturePriceText.Text);
			Managers.Player.Essences = 20;
			Learn("TrollB");
			Assert.True(Managers.Player.Troll2Upgrade);

			week();
			Assert.Null(Button("TrollB"));
			Assert.Null(Button("ChestC"));
			Assert.Equal(0, school.lecture2Parent.childCount);
			Assert.Equal("30", school.lecturePriceText.Text);
			Learn("ChestB");
			Assert.False(Managers.Player.Chest2Upgrade);
			Assert.Equal(5, Managers.Player.Essences);
			Assert.True(Managers.Audio.Deny.isPlaying);
			Assert.Equal(new[] { "NOT_ENOUGH_ESSENCES" }, Button("ChestB").buyFsm.Fsm.EventsSent);
			Assert.Equal(2, PoolManager.Pools["Particles"].transform.childCount);
			Assert.True(school.priceDescription.active);
			Managers.Player.Essences = 30;
			Learn("ChestB");
			Assert.True(Managers.Player.Chest2Upgrade);

			week();
			Assert.NotNull(Button("ChestC"));
			Assert.Equal("30", school.lecturePriceText.Text);
			Assert.False(school.noLecturesText.active);
			Managers.Player.Essences = 30;
			Learn("ChestC");
			week();
			Assert.Equal(0, school.lecture1Parent.childCount + school.lecture2Parent.childCount);
			Assert.True(school.noLecturesText.active);
			Assert.Empty(Host.Errors);
		}

		/// <summary>A game saved in school week brings back its two lessons; one learnt before is learnt again for
		/// nothing and not counted twice, and the night's preparation keeps them once.</summary>
		[Fact]
		public void ARestoredSchoolShowsItsSavedLessonsAndReplaysTheOneLearnt()
		{
			School school = null;
			Cave.NewGame(delegate(Cave cave) { school = Build(cave); });
			school.chosenMatterA = SubjectMatter.SUBJECT_MATTER.CHEST_B;
			school.chosenMatterB = SubjectMatter.SUBJECT_MATTER.TROLL_B;
			school.actualLectureLearnt = true;
			school.actualLearntLecture = SubjectMatter.SUBJECT_MATTER.TROLL_B;
			school.lecture = 3;
			school.lecturesLearnt = 2;
			Managers.Player.Essences = 4;

			school.Restore();
			World.Run(0.2f);
			Assert.Equal(3, school.Lecture);
			Assert.Same(school.lecture1Parent, Button("ChestB").transform.parent.parent);
			Assert.True(Managers.Player.Troll2Upgrade);
			Assert.False(Managers.Player.Chest2Upgrade);
			Assert.Equal(4, Managers.Player.Essences);
			Assert.Equal(2, school.lecturesLearnt);
			Assert.Equal(new[] { "ITEM_NOT_CHOSEN" }, Button("ChestB").buyFsm.Fsm.EventsSent);
			SchoolLearnButton restored = Button("ChestB");
			Managers.Objects.CaveSchoolSwapManager.PrepareSchool();
			World.Run(0.1f);
			Assert.Same(restored, Button("ChestB"));
			Assert.Empty(Host.Errors);
		}
	}
}
