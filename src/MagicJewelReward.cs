/*
 * Reward that shows a board and then animates a magic jewel part flying into the jewel panel
 * before it is acquired. Clicking the board's OK button destroys the board and starts a coroutine
 * of timed steps, which fire the optional show and collect ManualTriggers found in Start. For the
 * last part, the chapter FSM receives CHAPTER_DONE. For any other part, the panel is hidden and
 * RewardDone is raised.
 */
using UnityEngine;
using System.Collections;

public class MagicJewelReward : AbstractReward {

	public GameObject rewardBoardPrefab;
	private GameObject rewardBoard;
	public GameObject magicJewelPreviewPrefab;
	public MagicJewelScript.MAGIC_JEWEL_PART part;
	
	private ManualTrigger showTrigger;
	private ManualTrigger collectTrigger;
	
	public PlayMakerFSM chapterDoneFSM;
	
	public float timeShowJewelNoBackground = 3;
	public float timeShowJewelWithBackground = 0.5f;
	public float timeScaleJewel = 1;
	public float timeShowJewelScaled = 0.5f;
	public float timeForNextQuest = 1.3f;

	void Start() {
		// If several triggers share a name, the last one found is kept; a missing one leaves its
		// field null and its step is skipped.
		foreach (ManualTrigger trigger in GetComponents<ManualTrigger>()) {
			if (trigger.triggerName.Equals("show")) {
				showTrigger = trigger;
			}
			if (trigger.triggerName.Equals("collect")) {
				collectTrigger = trigger;
			}
		}
	}

	public override GameObject GetRewardDisplay ()
	{
		rewardBoard = (GameObject)Instantiate(rewardBoardPrefab, Vector3.zero, Quaternion.identity);
		Transform firstButton = rewardBoard.transform.FindChild("@OKButton");
		if (firstButton != null) {
			firstButton.GetComponent<UIButton>().soundOnClick = Managers.Audio.ButtonClick;
			firstButton.GetComponent<UIButton>().soundOnOver = Managers.Audio.ButtonHover;
			// Unlike AbstractBoardReward, the OK button leads into the jewel animation instead of
			// raising RewardDone directly.
			firstButton.GetComponent<ObjectClickedScript>().ObjectClicked += new ObjectClickedScript.ObjectClickedHandler(RewardBoardDone);
		}
		Managers.Audio.ShowBoard.Play();
		return rewardBoard;
	}
	
	private void RewardBoardDone() {
		Destroy(rewardBoard);
		ShowMagicJewelPreview();
	}
	
	private void ShowMagicJewelPreview() {
		StartCoroutine(ShowMagicJewelPreviewCoroutine());
	}
	
	private IEnumerator ShowMagicJewelPreviewCoroutine() {
		MagicJewelScript mJewel = Managers.Gui.magicJewel;
		GameObject magicJewelGO = (GameObject)Instantiate(magicJewelPreviewPrefab);
		if (GameUtils.PARTICLES_ON) {
			Vector3 particlePosition = new Vector3(magicJewelGO.transform.position.x, magicJewelGO.transform.position.y, magicJewelGO.transform.position.z - 1);
			PoolManager.Pools["Particles"].Spawn(Managers.Prefabs.magicJewelParticles, particlePosition, Quaternion.identity);
		}
		
		if (showTrigger != null) {
			showTrigger.SendTriggerOnManually();
		}
		// With the defaults the waits are 3, 0.5, 1, 0.5 and 1.3 seconds, about 6.3 seconds from
		// the click to RewardDone.
		yield return new WaitForSeconds(timeShowJewelNoBackground);
		mJewel.Show();
		
		yield return new WaitForSeconds(timeShowJewelWithBackground);
		iTween.ScaleTo(magicJewelGO, iTween.Hash("scale", new Vector3(0.666f, 0.666f, 0.666f), "time", timeScaleJewel, "easeType", iTween.EaseType.easeInExpo));
		iTween.MoveTo(magicJewelGO, iTween.Hash("position", mJewel.GetJewelPosition(part), "time", timeScaleJewel, "easeType", iTween.EaseType.easeInExpo));
		
		// Waiting timeScaleJewel, the same time both tweens use, lets the jewel reach its slot
		// before collect fires.
		yield return new WaitForSeconds(timeScaleJewel);
		if (collectTrigger != null) {
			collectTrigger.SendTriggerOnManually();
		}

		yield return new WaitForSeconds(timeShowJewelScaled);
		mJewel.AcquireJewel(magicJewelGO, part);
		
		// For PART_E, RewardDone is not raised here and the panel stays shown.
		if (part == MagicJewelScript.MAGIC_JEWEL_PART.PART_E) {
			chapterDoneFSM.Fsm.Event("CHAPTER_DONE");
		} else {
			mJewel.Hide();
			yield return new WaitForSeconds(timeForNextQuest);
			TriggerRewardDone();
		}
	}
	
	public void GetFinalJewel() {
		chapterDoneFSM.FsmVariables.GetFsmGameObject("finalJewel").Value = Managers.Gui.magicJewel.ShowMagicJewelFinalSprite();
	}
	
	public void HideMagicJewel() {
		Managers.Gui.magicJewel.Hide();
	}
	
	public void EndChapter() {
		Managers.Objects.CaveGameManager.ChapterDone();
	}

	public override void ApplyReward ()
	{
		
	}

	public override void ApplyRewardImmediately ()
	{
		
	}
}
