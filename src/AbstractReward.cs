/*
 * Base contract for rewards: subclasses build a display, grant the reward normally or immediately,
 * and signal completion through RewardDone.
 */
using UnityEngine;

public abstract class AbstractReward : MonoBehaviour {

	public delegate void RewardHandler();
	public event RewardHandler RewardDone;
	
	/// <summary>
	/// The null check covers the case where nothing has subscribed.
	/// </summary>
	protected void TriggerRewardDone() {
		if (RewardDone != null) {
			RewardDone();
		}
	}
	
	public abstract GameObject GetRewardDisplay();
	
	public abstract void ApplyReward();
	public abstract void ApplyRewardImmediately();
}
