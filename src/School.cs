/*
 * Runs one school visit. It draws two subject matters for the current lecture level, spawns their
 * learn buttons under two parents, and prices them by how many lectures were already learnt. A
 * button calls LectureLearnt after a purchase; the school records which matter was taken and tells
 * the other button it was not chosen. Restore rebuilds the same pair from the saved matters
 * without advancing the level and replays a saved purchase. It also makes the next PrepareSchool
 * call return at once.
 */
using UnityEngine;
using System.Collections;

public class School : MonoBehaviour {
	
	public GameObject priceDescription;
	
	public SchoolPrice price;
	
	public SchoolPrefabs prefabs;
	
	public SubjectMatter[] matters;
	
	public int Lecture {
		get {
			return lecture;
		}
		private set {
			lecture = value;
		}
	}
	
	[HideInInspector]
	public int lecture = 0;
	
	public Transform lecture1Parent;
	public Transform lecture2Parent;
	
	private GameObject lecture1;
	private GameObject lecture2;
	
	public SpriteText essenceCountText;
	
	public SpriteText lecturePriceText;
	
	private int actualLecturePrice;
	
	public GameObject noLecturesText;
	
	
	[HideInInspector]
	public int lecturesLearnt;
	
	[HideInInspector]
	public SubjectMatter.SUBJECT_MATTER chosenMatterA;
	[HideInInspector]
	public SubjectMatter.SUBJECT_MATTER chosenMatterB;
	
	[HideInInspector]
	public bool actualLectureLearnt;
	
	[HideInInspector]
	public SubjectMatter.SUBJECT_MATTER actualLearntLecture;
	
	
	private bool currentlyRestoredSchool = false;
	
	
	public void PrepareSchool() {
		// A restore has already set up the school, so the one PrepareSchool call that follows is
		// skipped and the flag is cleared.
		if ( currentlyRestoredSchool ) {
			currentlyRestoredSchool = false;
			return;
		}
		
		priceDescription.SetActiveRecursively(true);
		
		PrepareLecture();
		PreparePrice();
	}
	
	public void MakeSchoolCurrentlyNotRestored()
	{
		currentlyRestoredSchool = false;
	}
	
	public void Restore() {
		currentlyRestoredSchool = true;
		
		// Captured before PrepareLecture, which resets the field to false.
		bool actualLectureLearnt = this.actualLectureLearnt;
		
		priceDescription.SetActiveRecursively(true);
		
		PrepareLecture( chosenMatterA, chosenMatterB );
		// Undoes the increment in PrepareLecture, so a restore keeps the same lecture level.
		Lecture--;

		PreparePrice();
		
		
		if ( actualLectureLearnt ) {
			// A zero price lets the replayed Learn pass the essence check and deduct nothing,
			// since the purchase was already paid.
			SetLecturePrice( 0 );
			
			SchoolLearnButton learntButton = null;
			if (actualLearntLecture == chosenMatterA) {
				learntButton = lecture1.GetComponentInChildren<SchoolLearnButton>();
			}
			if (actualLearntLecture == chosenMatterB) {
				learntButton = lecture2.GetComponentInChildren<SchoolLearnButton>();
			}
			
			if ( learntButton != null ) {
				StartCoroutine( RestoreLearnButtonCoroutine( learntButton ) );
			}
		}
	}
	
	private IEnumerator RestoreLearnButtonCoroutine( SchoolLearnButton learntButton ) {	//simulate press on school-learn-button saved earlier
		yield return new WaitForSeconds(0.1f);
		// The saved count already holds this lesson, which the replayed press counts again.
		lecturesLearnt--;
		learntButton.Learn();
	}
	
	
	private void PrepareLecture() {
		// The lecture level clamps to the last entry; with three matters, Lecture 5 uses
		// matters[2].
		SubjectMatter matter = matters[ Mathf.Min( Lecture, matters.Length-1 ) ];
		matter.RefreshSubjectMatter();

		chosenMatterA = matter.ChooseAndRemoveRandomSubjectMatter();
		chosenMatterB = matter.ChooseAndRemoveRandomSubjectMatter();
		
		PrepareLecture( chosenMatterA, chosenMatterB );
	}
	
	private void PrepareLecture( SubjectMatter.SUBJECT_MATTER matterA, SubjectMatter.SUBJECT_MATTER matterB ) {
		DestroyLectures();
		
		lecture1 = prefabs.CreateSubjectMatter( matterA );
		lecture2 = prefabs.CreateSubjectMatter( matterB );
		
		if (lecture1 != null) {
			lecture1.transform.parent = lecture1Parent;
			lecture1.transform.localPosition = Vector3.zero;
			lecture1.GetComponentInChildren<SchoolLearnButton>().School = this;
		}
		if ( lecture2 != null ) {
			lecture2.transform.parent = lecture2Parent;
			lecture2.transform.localPosition = Vector3.zero;
			lecture2.GetComponentInChildren<SchoolLearnButton>().School = this;
		}
		
		// A NONE or unknown matter gives a null slot, and the notice appears only when both slots
		// are empty.
		bool noLectures = lecture1 == null && lecture2 == null;
		noLecturesText.SetActiveRecursively( noLectures );
		
		Lecture++;
		
		actualLectureLearnt = false;
	}
	
	private void DestroyLectures() {
		if ( lecture1 != null ) {		
			Destroy(lecture1);
			lecture1 = null;
		}
		if ( lecture2 != null ) {
			Destroy(lecture2);
			lecture2 = null;
		}
	}
	
	private void PreparePrice() {
		// lecturesLearnt selects the price tier, so each purchase moves later visits up the table
		// until its last entry.
		actualLecturePrice = this.price.GetLecturePrice( lecturesLearnt );
		lecturePriceText.Text = "" + actualLecturePrice;
		SetLecturePrice( actualLecturePrice );
	}
	
	private void SetLecturePrice( int price ) {
		if (lecture1 != null) {
			lecture1.GetComponentInChildren<SchoolLearnButton>().Price = price;
		}		
		if (lecture2 != null) {
			lecture2.GetComponentInChildren<SchoolLearnButton>().Price = price;
		}
	}

	public void LectureLearnt() {
		lecturesLearnt++;
		
		actualLectureLearnt = true;
		
		// The bought button already has learnt set and returns false. The other button receives
		// its not-chosen event and returns true, so the recorded matter is the opposite one. For
		// example, buying lecture2 makes lecture1's call return true, which records chosenMatterB.
		if ( lecture1 != null && lecture1.GetComponentInChildren<SchoolLearnButton>().TryNotLearnt() ) {
			actualLearntLecture = chosenMatterB;
		}
		if ( lecture2 != null && lecture2.GetComponentInChildren<SchoolLearnButton>().TryNotLearnt() ) {
			actualLearntLecture = chosenMatterA;
		}
		
		priceDescription.SetActiveRecursively(false);
	}
}
