/*
 * Night-arrow reminder to visit the shop. It shows once the quest index and the essence count
 * reach their thresholds and a day countdown has run out.
 */
using UnityEngine;

public class ShopReminder : AbstractNightArrowReminder {

	private int daysToRemind;

	public int essenceCountToRemind = 150;
	public int firstRemindingQuestIndex = 1;
	public int remindingDayFrequency = 3;

	protected override void OnStart ()
	{
		daysToRemind = 0;
		Managers.Objects.CaveGameManager.DayStarted += new CaveGameManager.DayNightHandler(DayStarted);
	}

	private void DayStarted() {
		if (Managers.Player.Essences >= essenceCountToRemind) {
			// Only days that start with enough essences count down; with frequency 3, three such
			// days bring daysToRemind from 3 to 0.
			daysToRemind--;
		}
	}

	protected override bool ShouldShowReminder ()
	{
		return daysToRemind <= 0 && Managers.Objects.QuestManager.ActualQuestIndex >= firstRemindingQuestIndex 
				&&	Managers.Player.Essences >= essenceCountToRemind;
	}

	protected override void ReminderShown ()
	{
		Managers.Gui.shop.ShopStatusEvent += new Shop.ShopStatusChanged(ShopChanged);
	}

	protected override void ReminderHidden ()
	{
		// Removing a new delegate for the same method still works, since delegates compare by
		// target and method.
		Managers.Gui.shop.ShopStatusEvent -= new Shop.ShopStatusChanged(ShopChanged);
	}

	private void ShopChanged(bool shown) {
		// Any shop status change, opening or closing, restarts the countdown.
		daysToRemind = remindingDayFrequency;
		HideReminder();
	}
}
