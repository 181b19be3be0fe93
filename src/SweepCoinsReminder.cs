/*
 * Night-arrow reminder to sweep coins. It shows once the quest index is reached, the basket holds
 * enough income coins and a day countdown has run out. While shown, it watches swaps away from the
 * cave and counts money changes, hiding itself after enough of them.
 */
using UnityEngine;

public class SweepCoinsReminder : AbstractNightArrowReminder {

	private int daysToRemind;
	private int coinsSwept;
	private bool done;
	
	public int firstRemindingQuestIndex = 1;
	public int sweepCoinsRemindingFrequency = 1;
	public int numberOfCoinsToRemind = 30;
	public int coinsSweptToHideReminder = 5;
	
	protected override void OnStart ()
	{
		daysToRemind = 0;
		Managers.Objects.CaveGameManager.DayStarted += new CaveGameManager.DayNightHandler(DayStarted);
	}
	
	private void DayStarted() {
		if (Managers.Objects.CaveJewelerySwapManager.CountIncomeCoinsInBasket() >= numberOfCoinsToRemind) {
			// Days only count down while the basket holds at least numberOfCoinsToRemind coins.
			daysToRemind--;
		}
	}
	
	protected override bool ShouldShowReminder ()
	{
		return daysToRemind <= 0 && Managers.Objects.QuestManager.ActualQuestIndex >= firstRemindingQuestIndex 
				&&	Managers.Objects.CaveJewelerySwapManager.CountIncomeCoinsInBasket() >= numberOfCoinsToRemind;
	}
	
	protected override void ReminderShown ()
	{
		Managers.Objects.CaveJewelerySwapManager.Swap += new CaveJewelerySwapManager.SwapHandler(Swap);
	}
	
	protected override void ReminderHidden ()
	{
		Managers.Objects.CaveJewelerySwapManager.Swap -= new CaveJewelerySwapManager.SwapHandler(Swap);
		// Dropping MoneyChanged here stops counting even if the reminder was hidden while away
		// from the cave.
		Managers.Player.MoneyChanged -= new PlayerManager.MoneyChangedHandler(MoneyChanged);
	}
	
	private void Swap(bool toCave) {
		// Swapping back to the cave stops counting, and leaving it restarts the count from zero.
		if (toCave) {
			Managers.Player.MoneyChanged -= new PlayerManager.MoneyChangedHandler(MoneyChanged);
		} else {
			Managers.Player.MoneyChanged += new PlayerManager.MoneyChangedHandler(MoneyChanged);
			coinsSwept = 0;
			done = false;
		}
	}
	
	private void MoneyChanged(int oldValue, int newValue) {
			// Each MoneyChanged event counts once whatever the amount, so with the default 5 the
			// fifth change hides the reminder; done limits this to one call per swap.
			coinsSwept++;
			if (coinsSwept >= coinsSweptToHideReminder && !done) {
				done = true;
				CoinsSwept();
			}
	}
	
	private void CoinsSwept() {
		// With frequency 1, the next day that starts with enough coins makes the reminder eligible
		// again.
		daysToRemind = sweepCoinsRemindingFrequency;
		HideReminder();
	}
}
