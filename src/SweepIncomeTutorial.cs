/*
 * Arrow tutorial step that ends once enough money changes have been seen or the income basket
 * holds no coins. While hooked, it counts MoneyChanged events and polls the basket through a
 * one-second Timer that Update ticks. Whichever condition is met first sets done and starts a
 * coroutine that stops the timer, waits one second and calls MoveNext.
 */
using UnityEngine;
using System.Collections;

public class SweepIncomeTutorial : ArrowTutorial
{
	public int coinsToCollectBeforeDisappear = 3;

	private int coinsCollected;
	private bool done;
	private Timer checkZeroCoins;

	protected override void HookMe()
	{
		arrow.transform.Find("background/back").GetComponent<BoxCollider>().size = new Vector3( 27, 16, 0);

		checkZeroCoins = new Timer();
		checkZeroCoins.Time = 1;
		checkZeroCoins.AutoOff = false;
		// CheckCoins runs each time the timer fires; both CheckCoins and TutorialDoneCoroutine set
		// Active to false to stop the polling.
		checkZeroCoins.TimeIsUpEvent += CheckCoins;
		checkZeroCoins.Active = true;

		coinsCollected = 0;
		done = false;
		Managers.Player.MoneyChanged += MoneyChanged;
		// The jewelery GUI is disabled only after a 1.2 second delay in DisableCoroutine.
		StartCoroutine(DisableCoroutine());
	}

	IEnumerator DisableCoroutine()
	{
		yield return new WaitForSeconds(1.2f);
		Managers.Gui.DisableJeweleryGUI();
	}
	
	protected override void UnHookMe()
	{
		Managers.Player.MoneyChanged -= MoneyChanged;
		Managers.Gui.EnableJeweleryGUI();
	}

	void MoneyChanged( int oldValue, int newValue )
	{
		// Each money change counts as one coin whatever its amount: with the default of 3, the
		// third change ends the step.
		coinsCollected++;
		// done stops a second finish coroutine from starting when both the coin count and the
		// basket check succeed.
		if( coinsCollected >= coinsToCollectBeforeDisappear && !done )
		{
			done = true;
			StartCoroutine(TutorialDoneCoroutine());
		}
	}

	IEnumerator TutorialDoneCoroutine()
	{
		checkZeroCoins.Active = false;
		yield return new WaitForSeconds(1.0f);
		MoveNext();
	}

	void CheckCoins()
	{
		if( done )
			checkZeroCoins.Active = false;

		if( Managers.Objects.CaveJewelerySwapManager.CountIncomeCoinsInBasket() == 0 && !done )
		{
			done = true;
			StartCoroutine(TutorialDoneCoroutine());
		}
	}


	void Update()
	{
		// Null until HookMe runs, so Update does nothing before the step is hooked.
		if( checkZeroCoins != null )
			checkZeroCoins.Update(Time.deltaTime);
	}
}
