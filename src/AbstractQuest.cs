/*
 * A quest component base class. Start picks up an optional AbstractReward and a "briefingDone"
 * ManualTrigger from the same GameObject. QuestStarted reports zero progress before handing over
 * to the subclass hook. Subclasses report later progress through TriggerQuestProgressChanged,
 * which QuestManager relays onward. The briefing board and the icon are built as fresh instances
 * that the caller must place.
 */
using UnityEngine;

public abstract class AbstractQuest : MonoBehaviour {
	
	public event QuestManager.QuestProgressChangedHandler QuestProgressChanged;
	
	/// <summary>
	/// Subclasses call this to report progress. The event is raised only when it has subscribers.
	/// QuestDisplayer treats a value of 1 or more as complete.
	/// </summary>
	protected void TriggerQuestProgressChanged(float progress) {
		if(QuestProgressChanged != null) {
			QuestProgressChanged(progress);
		}
	}
	
    public string descriptionKey;
	
	public GameObject briefingPrefab;
	
	public GameObject icon;
	
	/// <summary>
	/// These generic fields are read only by GetBriefingDisplay, and only when genericBriefing is
	/// true. The text field and the item parent are found as children of the briefing by name.
	/// </summary>
	[HideInInspector]
	public bool genericBriefing = false;
	[HideInInspector]
	public string genericBriefingTextFieldName;
	[HideInInspector]
	public string genericBriefingTextFieldText;
	[HideInInspector]
	public GameObject genericBriefingItem;
	[HideInInspector]
	public string genericBriefingItemParentName;
	
	private AbstractReward reward;
	
	/// <summary>
	/// Stays null when no trigger is named "briefingDone", and QuestBriefingDone then does nothing.
	/// If several triggers match, the last one found wins.
	/// </summary>
	private ManualTrigger briefingDoneTrigger;
	
	public int daysForExpert = 3;
	
	public AbstractReward Reward {
		get { return reward; }
	}
	
	/// <summary>
	/// If there is no AbstractReward component, Reward stays null. ResolveReward then does nothing,
	/// and QuestManager moves straight to the next quest.
	/// </summary>
	private void Start() {
		reward = gameObject.GetComponent<AbstractReward>();
		
		ManualTrigger[] triggers = GetComponents<ManualTrigger>();
		
		foreach(ManualTrigger trigger in triggers) {
			if(trigger.triggerName.Equals("briefingDone")) {
				briefingDoneTrigger = trigger;
			}
		}
	}
	
	public void QuestStarted() {
		// Zero is reported before the subclass hook runs, so listeners reset their progress
		// display before any progress the hook itself reports.
		TriggerQuestProgressChanged(0);
		
		OnQuestStarted();
	}
	
	public void QuestBriefingDone() {
		if(briefingDoneTrigger != null) {
			briefingDoneTrigger.SendTriggerOnManually();
		}
	}
	
	public void ResolveQuest() {
		OnResolveQuest();
	}
	
	public void ResolveReward() {
		if(Reward != null) {
			Reward.ApplyReward();
		}
	}
	
	public abstract void UpdateProgress();
	
	public abstract int GetActualCount();
	public abstract int GetGoalCount();
	
	protected abstract void OnQuestStarted();
	
	protected abstract void OnResolveQuest();

	public GameObject GetBriefingDisplay() {
		GameObject briefing = (GameObject) Instantiate(briefingPrefab, Vector3.zero, Quaternion.identity);
		
		Transform okButton = briefing.transform.FindChild("@OKButton");
		if(okButton != null) {
			okButton.GetComponent<UIButton>().soundOnClick = Managers.Audio.ButtonClick;
			okButton.GetComponent<UIButton>().soundOnOver = Managers.Audio.ButtonHover;
		}
		
		if(genericBriefing) {
			briefing.transform.FindChild(genericBriefingTextFieldName).GetComponent<SpriteText>().Text = genericBriefingTextFieldText;
			
			Transform itemParent = briefing.transform.FindChild(genericBriefingItemParentName);
			
			GameObject item = (GameObject) Instantiate(genericBriefingItem, Vector3.zero, Quaternion.identity);
			
			item.transform.parent = itemParent;
			item.transform.localPosition = Vector3.zero;
		}
		
		Managers.Audio.ShowBoard.Play();
		
		return briefing;
	}
	
	/// <summary>
	/// Each call makes a new instance. QuestDisplayer calls it twice, once for each icon anchor.
	/// </summary>
	public GameObject GetIcon() {
		return (GameObject) Instantiate(icon, Vector3.zero, Quaternion.identity);
	}
}
