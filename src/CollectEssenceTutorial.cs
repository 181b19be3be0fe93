/*
 * Marks the first hero essences created with an arrow text and lengthens their evaporation time,
 * and the first ones set the child Pauser paused. When an essence is removed, its arrow is
 * dropped, the Pauser is unpaused and a localized text spawns above it. Nightfall unpauses and
 * clears all arrows. After numberOfEssencesToSpot creations the tutorial is Done and stops
 * listening for new essences, and the night listener is dropped at the next nightfall.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CollectEssenceTutorial : SavableTutorial
{
	public GameObject arrowTextPrefab;
	
	public float overridenTimeToEvaporate = 10f;
	/// <summary>
	/// Number of essences to mark before Done; zero or less means Init attaches no listeners.
	/// </summary>
	public int numberOfEssencesToSpot = 2;
	/// <summary>
	/// How many of the first essences pause the Pauser and are made noticeable.
	/// </summary>
	public int numberOfEssencesToPause = 1;
	private int essencesLeftToSpot;
	private int essencesLeftToPause;
	
	public Vector3 arrowOffset = Vector3.zero;
	public Vector3 arrowEulerAngles = Vector3.zero;
	public Vector3 arrowScale = Vector3.zero;
	
	/// <summary>
	/// Maps each marked essence object to its arrow text; the keys stop the same essence from being
	/// marked twice.
	/// </summary>
	IDictionary<GameObject, GameObject> arrowTexts = new Dictionary<GameObject, GameObject>();
	Pauser pauser;
	
	protected override void Init()
	{
		essencesLeftToSpot = numberOfEssencesToSpot;
		essencesLeftToPause = numberOfEssencesToPause;
		
		if (essencesLeftToSpot > 0)
		{
			Managers.Objects.HeroEssenceManager.EssenceCreatedEvent += EssenceCreated;
			Managers.Objects.CaveGameManager.NightStarted += NightFell;
		}
		pauser = GetComponentInChildren<Pauser>();
	}
	
	private void EssenceCreated (HeroEssence essence)
	{
		// Every essence reported here gets the longer evaporation time, including one already
		// marked.
		essence.OverrideTimeToEvaporateManually(overridenTimeToEvaporate);

		// An essence reported again keeps its single arrow but still counts down below.
		if (!arrowTexts.Keys.Contains(essence.gameObject))
		{
			GameObject arrowText = (GameObject)Instantiate(arrowTextPrefab);
			arrowText.transform.parent = essence.transform;
			arrowText.transform.localPosition = arrowOffset;
			arrowText.transform.localEulerAngles = arrowEulerAngles;
			arrowText.transform.localScale = arrowScale;
			arrowTexts.Add(essence.gameObject, arrowText);
			
			essence.EssenceRemovedEvent += EssenceRemoved;
		}

		if (essencesLeftToPause > 0)
		{
			pauser.Paused = true;
			essencesLeftToPause--;
			essence.MakeNoticable();
		}
		
		// Example: with the defaults 2 and 1, the first essence pauses the Pauser and leaves 1 to
		// spot; the second does not pause and drives the count to 0, which sets Done.
		essencesLeftToSpot--;
		if (essencesLeftToSpot <= 0)
		{
			Managers.Objects.HeroEssenceManager.EssenceCreatedEvent -= EssenceCreated;
			Done = true;
		}
	}
	
	private void EssenceRemoved (HeroEssence essence)
	{
		essence.EssenceRemovedEvent -= EssenceRemoved;
		pauser.Paused = false;
		RemoveArrow(essence.gameObject);
	}
	
	private void RemoveArrow(GameObject essence)
	{				
		GameObject arrowText;
		if(arrowTexts.TryGetValue(essence, out arrowText))
		{
			arrowTexts.Remove(essence);

		    // This unsubscribe matters when the call comes from ClearArrows, where the essence was
		    // not removed.
		    essence.GetComponent<HeroEssence>().EssenceRemovedEvent -= EssenceRemoved;
			
			Destroy(arrowText);

			// A pooled big info text with the localized key is placed 2 above and 1 nearer in z
			// than the essence.
			Transform newInfoBox = PoolManager.Pools["Texts"].Spawn(Managers.Prefabs.infoTextBig);
		    Languages.Instance.SimpleLocalization(newInfoBox.GetComponentInChildren<SpriteText>(), "key_great");
		    Vector3 pos = essence.transform.position;
		    newInfoBox.position = new Vector3(pos.x, pos.y + 2f, pos.z - 1);
		}
	}
	
	private void ClearArrows()
	{
		// The keys are copied because RemoveArrow removes entries from the dictionary during the
		// loop.
		List<GameObject> keys = new List<GameObject>(arrowTexts.Keys);
		foreach(GameObject essence in keys)
		{
			RemoveArrow(essence);
		}
	}
	
	private void NightFell()
	{
		pauser.Paused = false;
		ClearArrows();

        // Until Done, later nights keep clearing arrows.
        if (Done)
        {
		    Managers.Objects.CaveGameManager.NightStarted -= NightFell;
        }
	}
}
