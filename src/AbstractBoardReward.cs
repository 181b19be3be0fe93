/*
 * Builds the on-screen board for a reward. It instantiates rewardPrefab at the origin, gives the
 * board's OK button click and hover sounds, links that button to RewardDone, and plays the
 * board-shown sound.
 */
using UnityEngine;

public abstract class AbstractBoardReward : AbstractReward {

	public GameObject rewardPrefab;
	
	public override GameObject GetRewardDisplay() {
		GameObject board = (GameObject)Instantiate(rewardPrefab, Vector3.zero, Quaternion.identity);
		Transform firstButton = board.transform.FindChild("@OKButton");
		if (firstButton != null) {
			firstButton.GetComponent<UIButton>().soundOnClick = Managers.Audio.ButtonClick;
			firstButton.GetComponent<UIButton>().soundOnOver = Managers.Audio.ButtonHover;
			// A prefab without an @OKButton child is still shown, but nothing on it raises
			// RewardDone.
			firstButton.GetComponent<ObjectClickedScript>().ObjectClicked += new ObjectClickedScript.ObjectClickedHandler(TriggerRewardDone);
		}
		Managers.Audio.ShowBoard.Play();
		return board;
	}
}
