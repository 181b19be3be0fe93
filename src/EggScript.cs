/*
 * Makes an egg hatch after a number of mouse clicks. Each click counts clicksToCrack down and
 * plays a poke animation, and the last click cracks the egg. Cracking raises EggCracked and plays
 * the hatch animation. Unless previewing, it may also spawn a dragon into the assigned Nest, then
 * destroys the egg after three seconds. Outside preview, Nest must be set before the egg cracks.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class EggScript : MonoBehaviour {
	
	public delegate void EggCrackedHandler(EggScript egg);
	public event EggCrackedHandler EggCracked;
	
	private bool cracked = false;
	
	public Animation animPokeEgg;
	public Animation animHatch;
	
	public float animHatchSpeed = 2;
	public float animPokeSpeed = 1.5f;
	
	public int clicksToCrack = 5;
	public float emptyProbability = 0.1f;
	
	public GameObject dragonPrefab;
	
	public bool preview = false;
	
	private ChangeCursorAction changeCursorAction;
	private PlaySoundAction playSoundAction;
	
	private NestScript nest;
	public NestScript Nest {
		get {
			return nest;
		}
		set {
			nest = value;
		}
	}

	private void Start()
	{
		// Preview eggs show the dragonPrefab object itself instead of instantiating a copy, so
		// that object stays hidden until the egg cracks.
		if (preview)
			dragonPrefab.SetActiveRecursively(false);
		
		this.changeCursorAction = GetComponent<ChangeCursorAction>();
		this.playSoundAction = GetComponent<PlaySoundAction>();
	}

	//animation clips paslaying by mouse pokes
	public void OnMouseDown()
	{
		if (cracked)
			return;
		
		clicksToCrack--;
		// Counts down from clicksToCrack: with 5, the fifth click reaches zero and cracks the egg,
		// and earlier clicks only poke it. The cracked flag stops later clicks from counting below
		// zero.
		if (clicksToCrack == 0)
		{
			cracked = true;
			Crack();
		}
		else
		{
			animPokeEgg["PokeEgg"].speed = animPokeSpeed;
			animPokeEgg.Play("PokeEgg");
			PoolManager.Pools["Misc"].Spawn(Managers.Prefabs.slashPrefab, transform.position + new Vector3(0, 1, 0), Quaternion.identity);
		}
	}
	
	//performs crack animation and decides whather egg is empty or not (random)
	//if the egg is not empty -> dragon creation
	private void Crack()
	{
		if (EggCracked != null)
			EggCracked(this);
		
		if (changeCursorAction != null && playSoundAction != null) {
			changeCursorAction.deactivated = true;
			playSoundAction.deactivated = true;
		}
		CursorManager.Instance.ShowDefaultCursor();
		
		if (GameUtils.PARTICLES_ON)
			PoolManager.Pools["Misc"].Spawn(Managers.Prefabs.eggHatchSmokePoolPrefab, transform.position + new Vector3(0, 2, -2), Quaternion.Euler(30, 0, 0));

		animHatch["hatch"].speed = animHatchSpeed;
		animHatch.Play("hatch");
		if (preview) {
			dragonPrefab.SetActiveRecursively(true);
			return;
		}
		
		// Random.value lies in [0,1], so with emptyProbability 0.1 roughly nine eggs in ten hold a
		// dragon. Empty eggs still destroy themselves and clear Nest.Egg.
		if (UnityEngine.Random.value > emptyProbability)
		{
			GameObject dragon = (GameObject)GameObject.Instantiate(dragonPrefab);
			dragon.GetComponent<SleepScript>().Nest = Nest.gameObject;
			Nest.Dragon = dragon;
			dragon.transform.parent = Nest.transform.parent;
			dragon.transform.position = Nest.NestPoint.position;
			Managers.Objects.DragonManager.RegisterDragon(dragon);
		}
		Destroy(gameObject, 3);
		
		Nest.Egg = null;
	}
	
	public void MakeClickable()
	{
		GetComponent<BoxCollider>().size = new Vector3(1,1.3f,3.5f);
	}
	
	public void MakeNonClickable()
	{
		GetComponent<BoxCollider>().size = new Vector3(0.1f,0.1f,0.1f);
	}
	
	public CHAPTER_DRAGON_ORDER GetDragonOrder() {
		return dragonPrefab.GetComponent<DragonLevelScript>().dragonOrder;
	}
}
