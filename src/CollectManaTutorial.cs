/*
 * Hooks every frog, both current and later registered, and marks each mana ball a frog creates
 * with an arrow text beside it and a GUI marker particle. The first numberOfManaToPause balls set
 * the child Pauser paused. Collecting a ball unpauses and replaces its arrow with a localized
 * text, and nightfall unpauses and clears the arrows. After numberOfManaToSpot balls it unpauses,
 * unhooks everything, clears the arrows and sets Done.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CollectManaTutorial : SavableTutorial
{
	public GameObject arrowTextPrefab;
	
	public int numberOfManaToSpot = 2;
	public int numberOfManaToPause = 1;
	private int manasLeftToSpot;
	private int manasLeftToPause;
	
	public Vector3 arrowOffset = Vector3.zero;
	public Vector3 arrowEulerAngles = Vector3.zero;
	public Vector3 arrowScale = Vector3.zero;
	
	/// <summary>
	/// Maps each marked mana object to its arrow text.
	/// </summary>
	IDictionary<GameObject, GameObject> arrowTexts = new Dictionary<GameObject, GameObject>();
	Pauser pauser;
	
	protected override void Init()
	{
		// The counters reset on each Init; zero or less to spot leaves the tutorial unhooked.
		manasLeftToSpot = numberOfManaToSpot;
		manasLeftToPause = numberOfManaToPause;
		
		if (manasLeftToSpot > 0)
		{
			EnableMe();
		}
		pauser = GetComponentInChildren<Pauser>();
	}
	
	private void EnableMe()
	{
		foreach(FrogCoordinator frog in Managers.Objects.CreatureManager.Frogs)
		{
			HookFrog(frog);
		}
		Managers.Objects.CreatureManager.FrogRegisteredEvent += HookFrog;
		Managers.Objects.CreatureManager.FrogUnregisteredEvent += UnhookFrog;

		Managers.Objects.CaveGameManager.NightStarted += NightFell;
	}
	
	private void DisableMe()
	{
		Managers.Objects.CaveGameManager.NightStarted -= NightFell;
		
		Managers.Objects.CreatureManager.FrogRegisteredEvent -= HookFrog;
		Managers.Objects.CreatureManager.FrogUnregisteredEvent -= UnhookFrog;
		
		ClearArrows();
		// Frogs are unhooked after ClearArrows, which has already removed each marked ball's
		// collected handler.
		foreach(FrogCoordinator frog in Managers.Objects.CreatureManager.Frogs)
		{
			UnhookFrog(frog);
		}
	}

	/// <summary>
	/// The handlers take the base creature type, and the cast expects a FrogCoordinator.
	/// </summary>
	private void HookFrog(AbstractCreatureCoordinator frog) {
		((FrogCoordinator)frog).ManaCreatedEvent += ManaCreated;	
	}
	
	private void UnhookFrog(AbstractCreatureCoordinator frog) {
		((FrogCoordinator)frog).ManaCreatedEvent -= ManaCreated;	
	}
	
	private void ManaCreated (FrogCoordinator frog, Transform mana)
	{
		if(!arrowTexts.Keys.Contains(mana.gameObject))
		{
			GameObject arrowText = (GameObject)Instantiate(arrowTextPrefab);			
	        // Lets parent it on same transform as mana to be able to move in the same path even if mana get's reparented to add()
			arrowText.transform.parent = mana.parent;
			// The position is the mana's local position plus the offset in the shared parent
			// space, so the arrow is a sibling of the ball and not its child.
			arrowText.transform.localPosition = mana.localPosition + arrowOffset;
			arrowText.transform.localEulerAngles = arrowEulerAngles;
			arrowText.transform.localScale = arrowScale;
			arrowTexts.Add(mana.gameObject, arrowText);
			mana.GetComponent<ManaBallCollectable>().ManaBallCollected += ManaCollected;
		}
		// A GUI marker spawns for every report, even when the ball already has an arrow.
		MakeGUIMarker(mana);
		
		if (manasLeftToPause > 0) {
			pauser.Paused = true;
			manasLeftToPause--;
		}
		
		manasLeftToSpot--;
		// Example: with the defaults 2 and 1, the first ball pauses and leaves 1; the second
		// reaches 0, so DisableMe clears every arrow at once, including the arrow just made.
		if (manasLeftToSpot <= 0) {
			pauser.Paused = false;
			DisableMe();
            Done = true;
		}
	}
	
	private void ManaCollected(ManaBallCollectable mana)
	{
		mana.ManaBallCollected -= ManaCollected;
		pauser.Paused = false;
		RemoveArrow(mana.gameObject);
	}
	
	private void RemoveArrow(GameObject mana)
	{
		GameObject arrowText;
		if(arrowTexts.TryGetValue(mana, out arrowText))
		{
			arrowTexts.Remove(mana);
		    // This unsubscribe matters when the call comes from ClearArrows, where the ball was
		    // not collected.
		    mana.GetComponent<ManaBallCollectable>().ManaBallCollected -= ManaCollected;
			Destroy(arrowText.gameObject);

			Transform newInfoBox = PoolManager.Pools["Texts"].Spawn(Managers.Prefabs.infoTextBig);
		    Languages.Instance.SimpleLocalization(newInfoBox.GetComponentInChildren<SpriteText>(), "key_great");
		    Vector3 pos = mana.transform.position;
		    newInfoBox.position = new Vector3(pos.x, pos.y + 2f, pos.z - 1);	
		}
	}
	
	private void ClearArrows()
	{
		List<GameObject> keys = new List<GameObject>(arrowTexts.Keys);
		foreach(GameObject mana in keys)
		{
			RemoveArrow(mana);
		}
	}
	
	private void NightFell()
	{
		pauser.Paused = false;
		ClearArrows();
	}
	
	private void MakeGUIMarker(Transform manaTransform) {
		Vector3 offset = new Vector3(-50,2.7f,0);
		Vector3 posInManaParent = manaTransform.localPosition;
		// Maps the mana's local x and half its local z to GUI x and y, then adds the fixed offset;
		// for example, local (10, 0, 4) gives (-40, 4.7, 0).
		Vector3 posInGui = new Vector3(posInManaParent.x, posInManaParent.z/2, 0);
		posInGui += offset;
		
		PoolManager.Pools["Particles"].Spawn(Managers.Prefabs.GUIMarker, posInGui, Quaternion.identity);
	}
}
