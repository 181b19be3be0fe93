/*
 * Runs the quest sequence in one of two modes: campaign mode walks the quests array by index, and
 * procedural mode asks questGenerator for each quest. Starting a quest subscribes to that quest's
 * progress event, calls its QuestStarted, and raises QuestStarted. ResolveQuest raises
 * QuestFinished, then either starts the next quest or raises RewardStarted. ResolveReward applies
 * the reward and then starts the next quest. The class also holds per-quest counters for artifacts
 * made, dragons fed and bandits fended off.
 */
using UnityEngine;

public class QuestManager : MonoBehaviour {
	
	public delegate void QuestProgressChangedHandler(float progress);
	public delegate void QuestHandler(AbstractQuest quest);
	public delegate void RewardHandler(AbstractReward reward);
	public delegate void AllQuestsDoneHandler();
	public delegate void QuestBriefingDoneHandler(int i);
	public delegate void ShowQuestDescriptionRequestHandler(string descriptionKey);
	
	public event QuestProgressChangedHandler QuestProgressChanged;
	public event QuestHandler QuestStarted;
	public event QuestHandler QuestFinished;
	public event RewardHandler RewardStarted;
	public event AllQuestsDoneHandler AllQuestsDone;
	public event QuestBriefingDoneHandler QuestBriefingDone;
	public event ShowQuestDescriptionRequestHandler ShowQuestDescriptionRequest;
	
	/// <summary>
	/// A copy clamped to 0..1, while listeners still receive the raw value.
	/// </summary>
	private float currentProgress = 0f;
 	
	public QuestDisplayer QuestDisplayer {
		get { return GetComponent<QuestDisplayer>(); }
	}
	
	public float CurrentQuestProgress {
		get { return currentProgress; }
	}
	
	public AbstractQuest[] quests;
	[HideInInspector]
	public int actualQuestIndex = -1;
	private AbstractQuest actualQuest;
	
	public bool procedural = false;
	public AbstractQuestGenerator questGenerator;
	
	public int ActualQuestIndex {
		get {
			// In procedural mode the generator's index is reported and the field is ignored.
			if(procedural) {
				return questGenerator.ActualQuestIndex;
			} 
			
			return actualQuestIndex;
		}
		
		private set {
			actualQuestIndex = value;
		}
	}
	
	[HideInInspector]
	public int artifactsMadeForQuest;
	
	public int ArtifactsMadeForQuest {
		get { return artifactsMadeForQuest; }
		set { artifactsMadeForQuest = value; }
	}
	
	[HideInInspector]
	public int dragonsFedForQuest;
	
	public int DragonsFedForQuest {
		get { return dragonsFedForQuest; }
		set { dragonsFedForQuest = value; }
	}
	
	[HideInInspector]
	public int banditsFendOffForQuest;
		
	public int BanditsFendOffForQuest {
		get { return banditsFendOffForQuest; }
		set { banditsFendOffForQuest = value; }
	}
	
	private static QuestManager instance = null;

	public static QuestManager GetInstance() {
		if (instance == null) {
			instance = FindObjectOfType(typeof (QuestManager)) as QuestManager;
			
			if (instance == null) {
				Debug.LogError("No QuestManager found!");
			}
		}
		
		return instance;
	}
	
	public void RestoreQuest() {
		if(procedural) {
			StartNextQuest();
			return;
		}
		
		if(Managers.Objects.CaveGameManager.IsThisCaveFinished()) {
			return;
		}
		
		// Stepping back one lets StartNextQuest restart the quest at the saved index. For example,
		// a saved index of 2 becomes 1, then 2 again, so quests[2] restarts. From -1 the floor
		// keeps it at -1, and quests[0] starts.
		actualQuestIndex--;
		
		if(actualQuestIndex < -1) {
			actualQuestIndex = -1;
		}
		
		StartNextQuest();
	}
	
	public void StartNextQuest() {
		if(procedural) {
			StartNextProceduralQuest();
		} else {
			StartNextCampaignQuest();
		}
	}
	
	private void StartNextProceduralQuest() {
		actualQuest = questGenerator.GenerateQuest();
		actualQuest.QuestProgressChanged += QuestProgressChangedListener;
		
		actualQuest.QuestStarted();
		QuestStarted(actualQuest);
	}
	
	private void StartNextCampaignQuest() {
		if(actualQuestIndex < quests.Length - 1) {
			actualQuestIndex++;
			
			actualQuest = quests[actualQuestIndex];
			actualQuest.QuestProgressChanged += QuestProgressChangedListener;
			
			actualQuest.QuestStarted();
			QuestStarted(actualQuest);
			
			// Cave progress counts the quests finished before this one. For example, the third of
			// five quests gives 2/5 = 0.4.
			Managers.Objects.CaveGameManager.SetProgressInCave((float)actualQuestIndex / quests.Length);
		} else {
			// Past the last quest, the index stays on the last one while progress is set to 1, the
			// game is saved, and AllQuestsDone is raised.
			Managers.Objects.CaveGameManager.SetProgressInCave(1);
			
			Managers.Objects.CaveGameManager.SaveGame();
			
			if(AllQuestsDone != null) {
				AllQuestsDone();
			}
		}
	}
	
	public void ResolveQuest() {
		// The steps run in this order: the quest's own resolve, then QuestFinished, then the
		// reward or the next quest.
		actualQuest.ResolveQuest();
		
		if(QuestFinished != null) {
			QuestFinished(actualQuest);
		}
		
		if(actualQuest.Reward == null) {
			StartNextQuest();
		} else {
			RewardStarted(actualQuest.Reward);
		}
	}
	
	public void ResolveReward() {
		actualQuest.ResolveReward();
		
		StartNextQuest();
	}
	
	public void TriggerQuestBriefingDone() {
		if(QuestBriefingDone != null) {
			// The event receives ActualQuestIndex, which is the generator's index in procedural
			// mode.
			QuestBriefingDone(ActualQuestIndex);
		}
		
		actualQuest.QuestBriefingDone();
	}
	
	public GameObject GetBriefingDisplay() {
		return actualQuest.GetBriefingDisplay();
	}
	
	public GameObject GetIcon() {
		return actualQuest.GetIcon();
	}
	
	public void CheatQuestProgress() {
		// Reports full progress through the normal relay, so the displays react as if the quest
		// had reached 1.
		QuestProgressChangedListener(1f);
	}
	
	private void QuestProgressChangedListener(float progress) {
		currentProgress = Mathf.Clamp01(progress);
		
		QuestProgressChanged(progress);
	}
	
	public void ShowQuestDescription() {
		if(actualQuest != null && ShowQuestDescriptionRequest != null) {
			ShowQuestDescriptionRequest(actualQuest.descriptionKey);
		}
	}
	
	public ArtifactSet[] artifactSets;
	
	public ArtifactSet GetActualArtifactSet() {
		if(artifactSets == null) {
			return null;
		}
		
		// The index is clamped into the array. For example, -1 maps to set 0, and an index past
		// the end maps to the last set.
		int actualIndex = Mathf.Clamp(ActualQuestIndex, 0, artifactSets.Length - 1);
		
		return artifactSets[actualIndex];
	}
	
	public int GetActualQuestsActualCount() {
		// Returns zero for both counts while no quest is active.
		return actualQuest == null ? 0 : actualQuest.GetActualCount();
	}
	
	public int GetActualQuestsGoalCount() {
		return actualQuest == null ? 0 : actualQuest.GetGoalCount();
	}

}
