/*
 * While the day counter is at most showInDays, listens to the gem maker of every dragon, including
 * dragons registered later, and attaches an arrow text to each newly made gem that is still
 * spawned. The first noDelayShowCount gems are marked at once and later ones after delay seconds.
 * When a gem is picked up, lifted by a gremlin or eaten, its arrow is removed and a localized text
 * spawns. Nightfall clears all arrows, and the first day start past showInDays unhooks everything
 * and sets Done.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CollectGemTutorial : SavableTutorial
{

	public GameObject arrowTextPrefab;
	/// <summary>
	/// Maps each marked gem object to its arrow text.
	/// </summary>
	IDictionary<GameObject, GameObject> arrowTexts = new Dictionary<GameObject, GameObject>();
	
	/// <summary>
	/// Last day number on which gems are marked.
	/// </summary>
	public int showInDays = 1;
	public float delay = 7.5f;
	public int noDelayShowCount = 2;
	
	public Vector3 arrowOffset = Vector3.zero;
	public Vector3 arrowEulerAngles = Vector3.zero;
	public Vector3 arrowScale = Vector3.zero;
	
	protected override void Init()
	{
		// Example: with showInDays 1, loading on day 1 enables the tutorial, while loading on day
		// 2 hooks nothing.
		if(Managers.Gui.dayCounter.Day <= showInDays)
		{
			EnableMe();
		}
	}
	
	private void EnableMe()
	{
		Managers.Objects.CaveGameManager.DayStarted += CheckDayToDisable;
		Managers.Objects.CaveGameManager.NightStarted += ClearArrows;
		// This hooks the dragons already present; dragons added later come in through
		// DragonRegistered.
		foreach(GameObject dragon in Managers.Objects.DragonManager.GetAllDragons()) 
		{
			HookToDragon(dragon);
		}
		Managers.Objects.DragonManager.DragonRegistered += HookToDragon;
		Managers.Objects.DragonManager.DragonUnregistered += ReleaseDragon;
	}
	
	private void DisableMe()
	{
		Managers.Objects.DragonManager.DragonRegistered -= HookToDragon;
		Managers.Objects.DragonManager.DragonUnregistered -= ReleaseDragon;
		foreach(GameObject dragon in Managers.Objects.DragonManager.GetAllDragons()) 
		{
			ReleaseDragon(dragon);
		}
		
		Managers.Objects.CaveGameManager.DayStarted -= CheckDayToDisable;
		Managers.Objects.CaveGameManager.NightStarted -= ClearArrows;
		
		// Arrows made after the last nightfall are removed here, and each removal spawns its info
		// text.
		ClearArrows();

        Done = true;
    }
	
	private void CheckDayToDisable()
	{
		if(Managers.Gui.dayCounter.Day > showInDays)
		{
			DisableMe();
		}
	}
	
	private void HookToDragon(GameObject dragon)
	{
		MakeGemScript gemMaker = dragon.GetComponent<MakeGemScript>();
		gemMaker.GemMade += GemMade;	
	}
	
	private void ReleaseDragon(GameObject dragon)
	{
		MakeGemScript gemMaker = dragon.GetComponent<MakeGemScript>();
		gemMaker.GemMade -= GemMade;	
	}
	
	
	private void GemMade(Transform gem)
	{
		// Gems made past the last tutorial day are ignored even if the day-start check has not yet
		// run.
		if(Managers.Gui.dayCounter.Day > showInDays)
		{
			return;
		}

		StartCoroutine(GemMadeCoroutine(gem));
	}
	
	private IEnumerator GemMadeCoroutine(Transform gem)
	{
		// The counter is shared by all gems, so only the first noDelayShowCount gems skip the
		// wait.
		if(noDelayShowCount <= 0)
		{
			yield return new WaitForSeconds(delay);
		}
		else
		{
			noDelayShowCount--;
		}
		
		// After the wait the gem may be gone or no longer spawned, so it is checked again here; a
		// gem that is already marked is skipped.
		if(gem != null && gem.gameObject.GetComponent<GemScript>().spawned  && !arrowTexts.Keys.Contains(gem.gameObject))
		{
			GameObject arrowText = (GameObject)Instantiate(arrowTextPrefab);
			arrowText.transform.parent = gem;
			arrowText.transform.localPosition = arrowOffset;
			arrowText.transform.localEulerAngles = arrowEulerAngles;
			arrowText.transform.localScale = arrowScale;
			arrowTexts.Add(gem.gameObject, arrowText);
			
			// Any of the three events removes the arrow, and RemoveArrow unsubscribes from all
			// three.
			gem.gameObject.GetComponent<GemPickUp>().GemPickedUp += RemoveArrow;
			gem.gameObject.GetComponent<GemPickUp>().GremlinLiftedUp += RemoveArrow;
			gem.gameObject.GetComponent<GemPickUp>().GemEaten += RemoveArrow;
		}
	}
	
	private void RemoveArrow(GemPickUp gem)
	{
		GameObject arrowText;
		// A second event for the same gem finds no entry and does nothing.
		if(arrowTexts.TryGetValue(gem.gameObject, out arrowText))
		{
			arrowTexts.Remove(gem.gameObject);
			gem.GemPickedUp -= RemoveArrow;
			gem.GremlinLiftedUp -= RemoveArrow;
			gem.GemEaten -= RemoveArrow;
			
			Destroy(arrowText);

			Transform newInfoBox = PoolManager.Pools["Texts"].Spawn(Managers.Prefabs.infoTextBig);
		    Languages.Instance.SimpleLocalization(newInfoBox.GetComponentInChildren<SpriteText>(), "key_great");
		    Vector3 pos = gem.transform.position;
		    newInfoBox.position = new Vector3(pos.x, pos.y + 2, pos.z - 1);
		}
	}
	
	private void ClearArrows()
	{
		// The keys are copied because RemoveArrow removes entries from the dictionary during the
		// loop.
		List<GameObject> keys = new List<GameObject>(arrowTexts.Keys);
		foreach(GameObject gem in keys)
		{
			RemoveArrow(gem.GetComponent<GemPickUp>());
		}
	}
}
