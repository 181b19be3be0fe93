/*
 * Main-menu start logic for the adventure and the two bonus caves, indexes 101 and 102. A bonus
 * mode already in progress opens a question board whose answers are Cancel, Continue or Replay.
 * Otherwise that mode's intro cinematic loads. The board's events are hooked when it opens and
 * unhooked by whichever answer comes.
 */
using UnityEngine;

public class StartButton : MonoBehaviour {

	private const int bonus1CaveIndex = 101;
	private const int bonus2CaveIndex = 102;
	
	private const string MapName = "Map";
	private const string CinematicsIntroName = "Cinematics_Intro";
	private const string bonus1CaveCinematicsName = "Cinematics_Bonus1";
	private const string bonus2CaveCinematicsName = "Cinematics_Bonus2";
	
	public BonusModesQuestion bonusQuestion;

	/// <summary>
	/// Records which bonus mode the open question belongs to: true for 101 and false for 102.
	/// </summary>
	private bool bonus1Questioned = true;

	/// <summary>
	/// InCave1 set loads the map. Otherwise the intro cinematic loads.
	/// </summary>
	public void PlayAdventure() {
		if (SaveDataContainer.Instance.InCave1) {
			LaunchMap();
		} else {
			LaunchIntro();
		}
	}
	
	void LaunchMap() {
		Application.LoadLevel(MapName);
	}
	
	void LaunchIntro() {
		Application.LoadLevel(CinematicsIntroName);
	}

	void LaunchBonus1Intro() {
		Application.LoadLevel(bonus1CaveCinematicsName);
	}

	void LaunchBonus2Intro() {
		Application.LoadLevel(bonus2CaveCinematicsName);
	}

	public void PlayMode1() {
		if (SaveDataContainer.Instance.InCave101) {
			QuestionMode1();
		} else {
			LaunchBonus1Intro();
		}
	}
	
	public void QuestionMode1() {
		bonus1Questioned = true;
		HookBonusQuestion();
		bonusQuestion.ShowBonusQuestion();
	}

	public void PlayMode2() {
		if (SaveDataContainer.Instance.InCave102) {
			QuestionMode2();
		} else {
			LaunchBonus2Intro();
		}
	}
	
	public void QuestionMode2() {
		bonus1Questioned = false;
		HookBonusQuestion();
		bonusQuestion.ShowBonusQuestion();
	}

	void HookBonusQuestion() {
		bonusQuestion.CancelEvent += Cancel;
		bonusQuestion.ContinueEvent += Continue;
		bonusQuestion.ReplayEvent += Replay;
	}

	void UnhookBonusQuestion() {
		bonusQuestion.CancelEvent -= Cancel;
		bonusQuestion.ContinueEvent -= Continue;
		bonusQuestion.ReplayEvent -= Replay;
	}

	void Cancel() {
		UnhookBonusQuestion();
	}

	void Continue() {
		UnhookBonusQuestion();
		GoToCave( bonus1Questioned ? bonus1CaveIndex : bonus2CaveIndex );
	}

	/// <summary>
	/// Resets all six cave records for that index before GoToCave. With in-cave now false, GoToCave
	/// loads the cinematic.
	/// </summary>
	void Replay() {
		UnhookBonusQuestion();
		ReplayBonus( bonus1Questioned ? bonus1CaveIndex : bonus2CaveIndex );
		GoToCave( bonus1Questioned ? bonus1CaveIndex : bonus2CaveIndex );
	}

	void ReplayBonus( int index ) {
		SaveDataContainer.Instance.SetCaveFinished( index, false );
		SaveDataContainer.Instance.SetDaysToFinishCave( index, 0 );
		SaveDataContainer.Instance.SetInCave( index, false );
		SaveDataContainer.Instance.SetDaysElapsedInCave( index, 0 );
		SaveDataContainer.Instance.SetDayInCave( index, false );
		SaveDataContainer.Instance.SetProgressInCave( index, 0f );
	}

	/// <summary>
	/// A cave in progress loads its chapter directly. Otherwise its cinematic scene loads.
	/// </summary>
	void GoToCave( int index ) {
		if ( SaveDataContainer.Instance.IsInCave( index ) ) {
			GameUtils.LoadGameChapter( index );
		} else {
			Application.LoadLevel( GetBonusCaveCinamaticsName( index ) );
		}
	}

	string GetBonusCaveCinamaticsName( int index ) {
		switch ( index ) {
			case bonus1CaveIndex:
				return bonus1CaveCinematicsName;
			case bonus2CaveIndex:
				return bonus2CaveCinematicsName;
			// Unknown indexes log a warning and fall back to the bonus 1 cinematic.
			default:
				Debug.LogWarning( "Unknown Cave index: " + index );
				return bonus1CaveCinematicsName;
		}
	}
}
