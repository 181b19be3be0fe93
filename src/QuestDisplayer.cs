/*
 * Drives the quest UI, with every element mirrored in a cave set and a "Jewelery" set. The flow
 * starts when QuestStarted shows a briefing board. Clicking OK destroys the board, shows the flag
 * and the icon, and reports the briefing as done. Progress events update the bars and the count
 * text, and show the complete button at 1 or more. Clicking complete resolves the quest, and if a
 * reward display appears, its RewardDone leads to ResolveReward and on to the next quest. The
 * complete button and its particles are active only at night and outside edit mode.
 */
using UnityEngine;

public class QuestDisplayer : MonoBehaviour {
	
	public GameObject completeGroup;
	public GameObject completeGroupJewelery;
	public GameObject completeButton;
	public GameObject completeButtonJewelery;
	public GameObject completeButtonText;
	public GameObject completeButtonTextJewelery;
	
	public ParticleEmitter completeParticles;
	public ParticleEmitter completeParticlesJewelery;
	
	public GameObject progressBar;
	public GameObject progressBarJewelery;
	
	public GameObject questFlag;
	public GameObject questFlagJewelery;
	
	public GameObject questIconPosition;
	public GameObject questIconPositionJewelery;
	
	public SpriteText textProgress;
	public SpriteText jeweleryTextProgress;
	
	/// <summary>
	/// Only one briefing and one reward display exist at a time. The briefing is destroyed on OK,
	/// and the reward display in RewardDone.
	/// </summary>
	private GameObject currentBriefing;
	private GameObject currentReward;
	
	public Transform descriptionPrefab;
	public Vector3 descriptionOffset = Vector3.zero;
	public Vector3 descriptionOffsetJewelery = Vector3.zero;
	
	private GameObject currentIcon;
	private GameObject currentIconJewelery;
	
	private void Start() {
		Managers.Objects.QuestManager.QuestStarted += QuestStarted;
		Managers.Objects.QuestManager.QuestProgressChanged += QuestProgressChangedListener;
		Managers.Objects.QuestManager.RewardStarted += RewardStarted;
		Managers.Objects.QuestManager.ShowQuestDescriptionRequest += ShowQuestDescription;
		
		// The Jewelery button first swaps back to the cave view and then runs the same completion
		// as the cave button.
		completeButton.GetComponentInChildren<ObjectClickedScript>().ObjectClicked += CompleteClicked;
		completeButtonJewelery.GetComponentInChildren<ObjectClickedScript>().ObjectClicked += CompleteClickedJewelery;
		
		// Starting the day or entering edit mode disables the complete buttons. Starting the night
		// or leaving edit mode re-enables them.
		Managers.Objects.CaveGameManager.DayStarted += DisableDone;
		Managers.Objects.CaveGameManager.NightStarted += EnableDone;
		
		Managers.Objects.EditManager.EditModeEntered += DisableDone;
		Managers.Objects.EditManager.EditModeExited += EnableDone;
		
		// The complete group starts hidden with its particles off, until progress reaches 1.
		HideCompleteButton();
	}
	
	private void QuestStarted(AbstractQuest quest) {
		// The board is parented here at local zero. It needs a child named "@OKButton" that
		// carries an ObjectClickedScript. The night GUI stays off until OK is clicked.
		currentBriefing = Managers.Objects.QuestManager.GetBriefingDisplay();
		currentBriefing.transform.parent = transform;
		currentBriefing.transform.localPosition = Vector3.zero;
		
		currentBriefing.transform.FindChild("@OKButton").GetComponent<ObjectClickedScript>().ObjectClicked += BriefingOKClicked;
		
		Managers.Gui.DisableNightGUI();
	}
	
	private void RewardStarted(AbstractReward reward) {
		// RewardDone is subscribed and ApplyRewardImmediately is called only when the reward
		// produces a display.
		currentReward = reward == null ? null : reward.GetRewardDisplay();
		
		if(currentReward != null) {
			currentReward.transform.parent = transform;
			currentReward.transform.localPosition = Vector3.zero;
			
			reward.RewardDone += RewardDone;
			
			reward.ApplyRewardImmediately();
			
			Managers.Gui.DisableNightGUI();
		}
	}
	
	/// <summary>
	/// The steps run in this order: re-enable the GUI, remove the board, show the flag and the
	/// icon, then notify QuestManager. QuestManager raises QuestBriefingDone and fires the quest's
	/// briefingDone trigger.
	/// </summary>
	private void BriefingOKClicked() {
		Managers.Gui.EnableNightGUI();
		
		Destroy(currentBriefing);
		
		ShowQuestFlag();
		ShowQuestIcon();
		
		Managers.Objects.QuestManager.TriggerQuestBriefingDone();
	}
	
	private void CompleteClicked() {
		HideCompleteButton();
		// Resolving can start the next quest right away. That quest's zero-progress event resets
		// the bar and the text through QuestProgressChangedListener.
		Managers.Objects.QuestManager.ResolveQuest();
		HideQuestFlag();
		HideQuestIcon();
	}
	
	private void CompleteClickedJewelery() {
		Managers.Objects.CaveJewelerySwapManager.SwapToCave();
		CompleteClicked();
	}
	
	private void RewardDone() {
		Managers.Gui.EnableNightGUI();
		
		Destroy(currentReward);
		
		Managers.Objects.QuestManager.ResolveReward();
	}
	
	private void ShowCompleteButton() {
		// The transition and the QuestDone sound run only when the group is not already shown, so
		// repeated full-progress events do not replay them. The Jewelery group follows the cave
		// group's IsShown state.
		if(!completeGroup.GetComponent<TransitionScript>().IsShown) {
			completeGroup.GetComponent<TransitionScript>().Show();
			completeGroupJewelery.GetComponent<TransitionScript>().Show();
			
			completeButtonText.SetActiveRecursively(true);
			completeButtonTextJewelery.SetActiveRecursively(true);
			
			Managers.Audio.QuestDone.Play();
		}
		
		completeButton.GetComponent<UIButton>().controlIsEnabled = Managers.Objects.CaveGameManager.IsNight && !Managers.Objects.EditManager.InEditMode;
		completeButtonJewelery.GetComponent<UIButton>().controlIsEnabled = Managers.Objects.CaveGameManager.IsNight && !Managers.Objects.EditManager.InEditMode;
		
		StartCompleteEmit();
	}
	
	private void HideCompleteButton() {
		// The Jewelery group is hidden whenever the cave group is shown.
		if(completeGroup.GetComponent<TransitionScript>().IsShown) {
			completeGroup.GetComponent<TransitionScript>().Hide();
			completeGroupJewelery.GetComponent<TransitionScript>().Hide();
			
			completeButtonText.SetActiveRecursively(false);
			completeButtonTextJewelery.SetActiveRecursively(false);
		}
		
		StopCompleteEmit();
	}
	
	private void StartCompleteEmit() {
		// Each emitter needs the particle option on, night, no edit mode, and its own group shown.
		completeParticles.emit = GameUtils.PARTICLES_ON && Managers.Objects.CaveGameManager.IsNight && !Managers.Objects.EditManager.InEditMode && completeGroup.GetComponent<TransitionScript>().IsShown;
		completeParticlesJewelery.emit = GameUtils.PARTICLES_ON && Managers.Objects.CaveGameManager.IsNight && !Managers.Objects.EditManager.InEditMode && completeGroupJewelery.GetComponent<TransitionScript>().IsShown;
	}
	
	private void StopCompleteEmit() {
		completeParticles.emit = false;
		completeParticlesJewelery.emit = false;
	}
	
	private void ShowQuestFlag() {
		questFlag.GetComponent<TransitionScript>().Show();
		questFlagJewelery.GetComponent<TransitionScript>().Show();
	}
	
	private void HideQuestFlag() {
		questFlag.GetComponent<TransitionScript>().Hide();
		questFlagJewelery.GetComponent<TransitionScript>().Hide();
		
		// Hiding the flag also stops both emitters.
		completeParticles.emit = false;
		completeParticlesJewelery.emit = false;
	}
	
	private void QuestProgressChangedListener(float progress) {
		progressBar.GetComponent<ProgressBarFiller>().SetValueGradually(progress);
		progressBarJewelery.GetComponent<ProgressBarFiller>().SetValueGradually(progress);
		
		int actual = Managers.Objects.QuestManager.GetActualQuestsActualCount();
		int goal = Managers.Objects.QuestManager.GetActualQuestsGoalCount();
		
		// The actual count is capped at the goal for display. For example, 7 of 5 shows "5/5". The
		// complete button depends on progress, not on the counts.
		actual = Mathf.Min(actual, goal);
		
		string progressString = actual + "/" + goal;
		
		textProgress.Text = progressString;
		jeweleryTextProgress.Text = progressString;
		
		if(progress >= 1f) {
			ShowCompleteButton();
		} else {
			HideCompleteButton();
		}
	}
	
	private void DisableDone() {
		completeButton.GetComponent<UIButton>().controlIsEnabled = false;
		completeButtonJewelery.GetComponent<UIButton>().controlIsEnabled = false;
		
		StopCompleteEmit();
	}
	
	private void EnableDone() {
		// Only the cave button depends on IsGUIEnabled. Both buttons are set from IsNight alone,
		// and StartCompleteEmit rechecks its own conditions.
		if(Managers.Gui.IsGUIEnabled) {
			completeButton.GetComponent<UIButton>().controlIsEnabled = Managers.Objects.CaveGameManager.IsNight;
		}
		
		completeButtonJewelery.GetComponent<UIButton>().controlIsEnabled = Managers.Objects.CaveGameManager.IsNight;
		
		StartCompleteEmit();
	}
	
	private void ShowQuestDescription(string descriptionKey) {
		// One copy is spawned from the "Texts" pool at each offset. Each spawned copy's SpriteText
		// is localized with the same key, and a null spawn is skipped.
		Transform descriptionPrefabClone = PoolManager.Pools["Texts"].Spawn(descriptionPrefab, descriptionOffset, Quaternion.identity);
		
		if(descriptionPrefabClone != null) {
			Languages.Instance.SimpleLocalization(descriptionPrefabClone.GetComponentInChildren<SpriteText>(), descriptionKey);
		}
		
		Transform descriptionPrefabCloneJewelery = PoolManager.Pools["Texts"].Spawn(descriptionPrefab, descriptionOffsetJewelery, Quaternion.identity);
		
		if(descriptionPrefabCloneJewelery != null) {
			Languages.Instance.SimpleLocalization(descriptionPrefabCloneJewelery.GetComponentInChildren<SpriteText>(), descriptionKey);
		}
	}
	
	private void ShowQuestIcon() {
		// Two separate instances, each placed at local zero under its own anchor. HideQuestIcon
		// destroys both.
		currentIcon = Managers.Objects.QuestManager.GetIcon();
		currentIcon.transform.parent = questIconPosition.transform;
		currentIcon.transform.localPosition = Vector3.zero;
		
		currentIconJewelery = Managers.Objects.QuestManager.GetIcon();
		currentIconJewelery.transform.parent = questIconPositionJewelery.transform;
		currentIconJewelery.transform.localPosition = Vector3.zero;
	}
	
	private void HideQuestIcon() {
		Destroy(currentIcon);
		Destroy(currentIconJewelery);
	}
}
