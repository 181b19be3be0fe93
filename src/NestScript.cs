/*
 * A nest holds either a dragon or an egg. On Start it moves under the shared Nests object and
 * makes sure its collider has a usable size. Once save loading finishes, it creates an egg if it
 * has neither a dragon nor an egg. The nest becomes non-clickable when its box collider shrinks to
 * a 0.1 cube, and clickable again when the stored size is restored. Buying or selling the nest
 * updates the player's population counts.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class NestScript : MonoBehaviour {
	
	private GameObject dragon;
	private EggScript egg;
	
	public GameObject eggPrefab;
	
	public GameObject Dragon {
		get { return dragon; }
		set { dragon = value; }
	}
	
	public EggScript Egg {
		get { return egg; }
		set { egg = value; }
	}
	
	private Transform nestPoint;
	
	/// <summary>
	/// The transform is looked up from the child path "view/NestPoint" on first access and cached
	/// after that.
	/// </summary>
	public Transform NestPoint {
		get {
			if(nestPoint == null) {
				nestPoint = transform.FindChild("view/NestPoint");
			}
			
			return nestPoint;
		}
	}
	
	/// <summary>
	/// The full size is remembered here so that MakeNestClickable can restore it after
	/// MakeNestNonClickable shrinks the collider.
	/// </summary>
	private Vector3 nestColliderSize;
	
	// init
	private void Start() {
		transform.parent = Managers.Objects.Nests.transform;
		
		nestColliderSize = GetComponent<BoxCollider>().size;
		
		// A collider narrower than 0.1 on x is replaced with the default size of 2.4 × 1.2 × 3.5.
		// That default is also what gets stored.
		if(nestColliderSize.x < 0.1f) {
			nestColliderSize = new Vector3(2.4f, 1.2f, 3.5f);
			GetComponent<BoxCollider>().size = nestColliderSize;
		}
		
		// TryToMakeEgg runs only after loading, so a Dragon or Egg assigned during loading
		// prevents a new egg.
		SaveGameManager.instance.CallWhenDoneLoading(LoadingDone);
	}
	
	private void LoadingDone() {
		TryToMakeEgg();
	}
	
	private void CreateEgg() {
		// The EggScript is taken from the spawned prefab's children. The egg sits under the nest
		// at the NestPoint's local position and starts out non-clickable.
		egg = ((GameObject) Instantiate(eggPrefab)).GetComponentInChildren<EggScript>();
		
		Egg.Nest = this;

		egg.transform.parent = transform;
		egg.transform.localPosition = NestPoint.localPosition;
		
		MakeEggNonClickable();
	}

	public void TryToMakeEgg() {
		if(Dragon == null && Egg == null) {
			CreateEgg();
		}
	}
	
	// eggs
	public void MakeEggClickable() {
		if(Egg != null) {
			// Moving the egg up to the nest's parent keeps its world position, but the egg no
			// longer moves with the nest.
			Egg.transform.parent = transform.parent;
			
			Egg.MakeClickable();
		}
	}
	
	public void MakeEggNonClickable() {
		if(Egg != null) {
			Egg.MakeNonClickable();
		}
	}
	
	// nest
	public void MakeNestClickable() {
		GetComponent<BoxCollider>().size = nestColliderSize;
	} 
	
	public void MakeNestNonClickable() {
		GetComponent<BoxCollider>().size = new Vector3(0.1f, 0.1f, 0.1f);
	}
	
	private void ItemBought() {
		Managers.Player.TriggerPopulationChanged();
	}
	
	private void ItemSold() {
		// The nest detaches from the Nests parent, and any dragon is unregistered before the edit
		// population drops by one.
		transform.parent = null;
		
		if(Dragon != null) {
			Managers.Objects.DragonManager.UnregisterDragon(dragon);
		}
		
		Managers.Player.EditCavePopulation--;
		Managers.Player.TriggerPopulationChanged();
	}
	
	/// <summary>
	/// A dragon's order takes priority. With no dragon, TryToMakeEgg creates an egg when none
	/// exists, so Egg is set by the time its order is read.
	/// </summary>
	public CHAPTER_DRAGON_ORDER GetDragonOrder() {
		if(Dragon != null) {
			return Dragon.GetComponent<DragonLevelScript>().dragonOrder;
		}
		
		// try to make egg
		if(Egg == null) {
			TryToMakeEgg();
		}
		
		return Egg.GetDragonOrder();
	}
}
