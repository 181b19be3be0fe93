/*
 * Lets a gremlin fetch gems from the sweeping floor and deliver them to a cave chest that is not
 * full, talking to its coordinator through SendMessage. A repeating timer looks for the nearest
 * gem; choosing one subscribes to that gem's three GemPickUp events, stops the timer and sends
 * GemChosenMessage. When the coordinator reports arrival, GemReached lifts and hides the gem and
 * sends ChestChosenMessage, and ChestReached adds it to the chest and searches again. chosenGem
 * and chosenChest hold the current claim, and the timer runs only while nothing is claimed.
 * ReleaseAllForgottenGems despawns any gem still parented to the gremlin.
 */
using UnityEngine;
using System.Collections;

public class GremlinGemGatherScript : MonoBehaviour 
{
	#region Fields
	
	private Timer checkForGemTimer;
	
	private GemScript chosenGem = null;
	
	private GameObject chosenChest = null;
	
	public float checkForGemTime = 2.0f;
	
	#endregion

	#region startup
	
	private void Awake()
	{
		// Read in Awake, so changing checkForGemTime later has no effect; AutoOff false makes the
		// timer fire repeatedly.
		checkForGemTimer = new Timer();
		checkForGemTimer.Time = checkForGemTime;
		checkForGemTimer.AutoOff = false;
		checkForGemTimer.TimeIsUpEvent += CheckGemTimed;
		checkForGemTimer.Active = true;
		
		// Remains subscribed until BeingSold removes it.
		Managers.Objects.CaveGameManager.NightStarted += ReleaseAllForgottenGems;
	}
	
	public void BeingSold()
	{
		Managers.Objects.CaveGameManager.NightStarted -= ReleaseAllForgottenGems;
	}
	
	#endregion
	
	void Update () 
	{
		// The timer only advances when it is stepped here each frame.
		checkForGemTimer.Update(Time.deltaTime);
	}
	
	#region wokenup
	
	public void WokenUp()
	{
		if (chosenGem != null)
		{
			UnhookGem(chosenGem);
		}
		chosenGem = null;
		chosenChest = null;
		checkForGemTimer.Active = true;
	}
	
	#endregion
	
	#region check gem
	
	private void CheckGemTimed()
	{
		CheckGem();
	}
	
	// checks for the closest gem
	// and chooses it if it gets gems to gather
	private bool CheckGem()
	{
		GemScript closestGem = GetClosestGem();
		
		if (closestGem != null)
		{
			GemChosen(closestGem);
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Walks every gem under the sweeping floor and keeps the nearest by 3D distance; on a tie the
	/// first one found stays, and with no gems the result is null.
	/// </summary>
	private GemScript GetClosestGem()
	{
		GemScript closestGem = null;
		float closestDistance = float.MaxValue;
		
		GemScript[] allGems = Managers.Objects.SweepingFloor.GetComponentsInChildren<GemScript>();
		
		foreach (GemScript gem in allGems)
		{
			float distance = Vector3.Distance(transform.position, gem.transform.position);
			if (distance < closestDistance)
			{
				closestDistance = distance;
				closestGem = gem;
			}
		}
		
		return closestGem;
	}
	
	private void GemChosen(GemScript gem)
	{
		chosenGem = gem;
		// Any of the three events means the claimed gem is gone, so they all share one handler.
		chosenGem.gameObject.GetComponent<GemPickUp>().GemPickedUp += GemPickedBeforeMe;
		chosenGem.gameObject.GetComponent<GemPickUp>().GemEaten += GemPickedBeforeMe;
		chosenGem.gameObject.GetComponent<GemPickUp>().GremlinLiftedUp += GemPickedBeforeMe;
		// No further searching while a gem is claimed; NoGathering and WokenUp switch it back on.
		checkForGemTimer.Active = false;
		SendMessage("GemChosenMessage", chosenGem, SendMessageOptions.RequireReceiver);
	}
	
	/// <summary>
	/// Runs for the gem that raised the event: it unhooks that gem and picks the nearest remaining
	/// gem, or, with no claim or no GemPickUp, only despawns the gems left on the gremlin.
	/// </summary>
	private void GemPickedBeforeMe(GemPickUp gemPickUp)
	{
		if (chosenGem == null)
		{
			ReleaseAllForgottenGems();
			return;
		}
			
		GemPickUp chosenGemPickUp = chosenGem.gameObject.GetComponent<GemPickUp>();
		
		if (chosenGemPickUp == null)
		{
			ReleaseAllForgottenGems();
			return;
		}
		
		gemPickUp.GemPickedUp -= GemPickedBeforeMe;
		gemPickUp.GemEaten -= GemPickedBeforeMe;
		gemPickUp.GremlinLiftedUp -= GemPickedBeforeMe;
		
		// On success CheckGem subscribes to the new gem and sends GemChosenMessage; otherwise the
		// gremlin goes idle.
		if (!CheckGem())
		{
			NoGathering();
		}
	}
	
	private void UnhookGem(GemScript gem)
	{
		GemPickUp g = gem.gameObject.GetComponent<GemPickUp>();
		g.GemPickedUp -= GemPickedBeforeMe;
		g.GemEaten -= GemPickedBeforeMe;
		g.GremlinLiftedUp -= GemPickedBeforeMe;
	}
	
	#endregion
	
	#region at gem
	
	public void GemReached(float waitTime)
	{
		StartCoroutine(GemReachedCoroutine(waitTime));
	}
	
	private IEnumerator GemReachedCoroutine(float waitTime)
	{
		// Unhooking first keeps the TriggerGremlinLiftedUp call below from reaching
		// GemPickedBeforeMe.
		chosenGem.GetComponent<GemPickUp>().GemPickedUp -= GemPickedBeforeMe;
		chosenGem.GetComponent<GemPickUp>().GemEaten -= GemPickedBeforeMe;
		chosenGem.GetComponent<GemPickUp>().GremlinLiftedUp -= GemPickedBeforeMe;

		// A null chest means no cave chest has room.
		chosenChest = Managers.Objects.ChestManager.GetNotFullCaveChest();
		
		if (chosenChest != null && chosenGem != null)
		{
			// Parenting makes the gem move with the gremlin while carried.
			chosenGem.transform.parent = transform;
			chosenGem.GetComponent<GemPickUp>().enabled = false;
			chosenGem.GetComponent<GemPickUp>().TriggerGremlinLiftedUp();
			
			SendMessage("GemBeingPickedUp");
			// Waits for the pick-up clip length handed in by the coordinator.
			yield return new WaitForSeconds(waitTime);
			// The claim can be dropped during the wait, as WokenUp and NoGathering clear it.
			if (chosenGem != null)
			{
				HideGem(true);
				SendMessage("ChestChosenMessage", chosenChest);
			}
			else
			{
				ReleaseAllForgottenGems();
				NoGathering();
			}
		}
		else
		{
			NoGathering();
			if (chosenGem == null)
			{ 
				Transform text = PoolManager.Pools["Texts"].Spawn(Managers.Prefabs.infoTextSmall, transform.position, Quaternion.identity);
				Languages.Instance.SimpleLocalization(text.GetComponentInChildren<SpriteText>(), "chestsFull");
			}
		}
	}
	
	/// <summary>
	/// Drops any claim, restarts the search timer and tells the coordinator to stop and idle.
	/// </summary>
	private void NoGathering()
	{
		if (chosenGem != null)
		{
			UnhookGem(chosenGem);
		}
		chosenGem = null;
		chosenChest = null;
		checkForGemTimer.Active = true;
		SendMessage("NoGatheringMessage");
	}
	
	#endregion
	
	#region at chest
	
	public void ChestReached(float waitTime)
	{
		// Without a full claim there is nothing to deliver, so only the gems left on the gremlin
		// are cleaned up.
		if (chosenChest == null || chosenGem == null)
		{
			ReleaseAllForgottenGems();
			return;
		}
		
		StartCoroutine(ChestReachedCoroutine(waitTime));
	}
	
	private IEnumerator ChestReachedCoroutine(float waitTime)
	{
		Chest chestScript = chosenChest.GetComponent<Chest>();
		
		// The chest may have filled since it was chosen.
		if (!chestScript.IsFull())
		{
			SendMessage("GemBeingDropped");
			chestScript.AnimOpen();
			yield return new WaitForSeconds(waitTime);
			chestScript.AnimClose();
			
			// The claim may have been cleared while the chest was open.
			if (chosenGem != null)
			{
				chestScript.AddGem(chosenGem.type);
				GemPickUp pickedUpGem = chosenGem.GetComponent<GemPickUp>();
				pickedUpGem.TriggerPickedUp();
				HideGem(false);
				chosenGem.DespawnGem();
				
				UnhookGem(chosenGem);
				chosenGem = null;
			}
			
			Managers.Objects.Achievements.GemsCollected++;
			Managers.Objects.ChestManager.TriggerGemCountChanged();
			
			// Immediately looks for the next gem instead of waiting for the timer.
			if (!CheckGem())
			{
				NoGathering();
			}
			ReleaseAllForgottenGems();
			
			PoolManager.Pools["Misc"].Spawn(Managers.Prefabs.gemInfoIcon, transform.position + new Vector3(0, 1, -1), Quaternion.Euler(30, 0, 0));
		}
		else
		{
			// The gem goes back to the floor and the gremlin gives up its claim.
			ReleaseGemOnGround();
			NoGathering();
			ReleaseAllForgottenGems();
			Transform text = PoolManager.Pools["Texts"].Spawn(Managers.Prefabs.infoTextSmall, transform.position, Quaternion.identity);
			Languages.Instance.SimpleLocalization(text.GetComponentInChildren<SpriteText>(), "chestsFull");
		}
	}
	
	#endregion
	
	/// <summary>
	/// Moving the gem back under the sweeping floor makes GetClosestGem see it again; chosenGem
	/// itself stays set until NoGathering or WokenUp clears it.
	/// </summary>
	public void ReleaseGemOnGround()
	{
		if (chosenGem == null)
		{
			ReleaseAllForgottenGems();
			return;
		}
		
		chosenGem.transform.parent = Managers.Objects.SweepingFloor.transform;
		chosenGem.transform.position = transform.position;
		chosenGem.GetComponent<GemPickUp>().enabled = true;
		HideGem(false);
		chosenGem.animation.Play("gemScale");
	}
	
	private void HideGem(bool hide)
	{
		PackedSprite[] spriteList = chosenGem.GetComponentsInChildren<PackedSprite>();
		foreach (PackedSprite sprite in spriteList)
		{
			sprite.Hide(hide);
		}
	}
	
	/// <summary>
	/// Every gem still parented to this gremlin is despawned, unhooked and has its sprites shown
	/// again.
	/// </summary>
	private void ReleaseAllForgottenGems()
	{
		GemScript[] gemList = transform.GetComponentsInChildren<GemScript>();
		
		foreach (GemScript gem in gemList)
		{
			gem.DespawnGem();	
			GemPickUp pickUp = gem.GetComponent<GemPickUp>();
			
			pickUp.GemPickedUp -= GemPickedBeforeMe;
			pickUp.GremlinLiftedUp -= GemPickedBeforeMe;
			pickUp.GemEaten -= GemPickedBeforeMe;
			
			PackedSprite[] spriteList = gem.GetComponentsInChildren<PackedSprite>();
			
			foreach (PackedSprite sprite in spriteList)
			{
				sprite.Hide(false);
			}
		}
	}
}
