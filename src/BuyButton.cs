/*
 * Base behaviour for shop tab buttons that buy an object. A click checks money first, then the
 * subclass rule in CanBuyWithMoney, and only then either cancels buying mode or starts the
 * subclass's TurnBuildingOn coroutine. Subclass setup in OnStart waits until the save has finished
 * loading. Failed clicks of each kind are counted, every second one shows extra help, and both
 * counters restart at nightfall.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(TabButton))]
public abstract class BuyButton : MonoBehaviour
{
	protected TabButton tabButton;
	
	void Start()
	{
		tabButton = GetComponent<TabButton>();
		tabButton.OnClickEvent += OnClick;
		Managers.Objects.CaveGameManager.NightStarted += NightStarted;
		// OnStart runs only after loading is done, so subclasses can read saved player state
		// there.
		SaveGameManager.instance.CallWhenDoneLoading(LoadingDone);
	}
	
	void LoadingDone()
	{
		OnStart();
	}
	
	protected virtual void OnStart()
	{
		// extend this when neccessary
	}
	
	int expandClicks;
	/// <summary>
	/// After this many failed clicks of one kind the help hint appears and that counter restarts
	/// from zero.
	/// </summary>
	int showImpsExpandClicks = 2;
	int noMoneyClicks;
	int showJeweleryClicks = 2;
	
	void OnClick()
	{
		if (Managers.Player.Money < tabButton.Price) {
			Managers.Audio.Deny.Play();
			Transform spawnedObject = PoolManager.Pools["Texts"].Spawn(Managers.Prefabs.infoTextBig);
			Languages.Instance.SimpleLocalization(spawnedObject.GetComponentInChildren<SpriteText>(), "notEnoughMoney");
			Vector3 tabButtonPosition = transform.position;
			spawnedObject.position = new Vector3(tabButtonPosition.x, tabButtonPosition.y + 2, tabButtonPosition.z - 1);
			
			Vector3 markerPosition = Managers.Gui.moneyTopPanel.position + new Vector3(2.25f, 0.25f, -1);
			PoolManager.Pools["Particles"].Spawn(Managers.Prefabs.GUIMarker, markerPosition, Quaternion.identity);
			
			
			noMoneyClicks++;
			if (noMoneyClicks >= showJeweleryClicks) {
				noMoneyClicks = 0;
				PoolManager.Pools["Misc"].Spawn(Managers.Prefabs.hereMakeMoneyArrow);
			}

			return;
		}

		if (!CanBuyWithMoney()) {
			ShowCantBuyWithMoneyReason();
			
			expandClicks++;
			if (expandClicks >= showImpsExpandClicks) {
				expandClicks = 0;
				Managers.Gui.ShowImpHelp();
			}
			return;
		}

		// A click while buying mode is already active cancels it instead of starting a second
		// purchase.
		if (Managers.Objects.BuyingManager.IsBuying) {
			Managers.Objects.BuyingManager.CancelBuyingMode();
		} else {
			StartCoroutine(TurnBuildingOn());
		}
	}
	
	virtual protected bool CanBuyWithMoney ()
	{
		return true;
	}
	
	protected virtual void ShowCantBuyWithMoneyReason()
	{
		// extend this when neccessary
	}
	
	abstract protected IEnumerator TurnBuildingOn();
	
	void NightStarted()
	{
		expandClicks = 0;
		noMoneyClicks = 0;
	}
}
