/*
 * Shows one gem requirement of a product and colors its text by how many gems of that type the
 * chests hold, updating on every chest change while hooked. When the requirement count reported by
 * the text changer reaches zero, the handler is detached and the text is removed. Both gem images
 * are then thrown off with physics before the object is destroyed.
 */
using UnityEngine;

public class ProductRequirementText : MonoBehaviour {

	public SpriteRoot gem; // These objects are created for the fading away gem image animation
	public SpriteRoot gemButton; // This one is for the gem image in the button itself
	private SpriteTextIntChanger textChanger; // This is the changer of the requirement count

	/// <summary>
	/// If this is set before Awake, the callback is registered in Awake; if set later, it is
	/// registered here at once.
	/// </summary>
	public SpriteTextIntChanger TextChanger {
		get { return this.textChanger; }
		set {
			this.textChanger = value;
			if (initialized) {
				this.textChanger.SetProgressChangeFinished(RequirementsChanged);
			}
		}
	}

	public GEM_TYPE gemType;
	private int count;
	public int Count {
		get { return this.count; }
		set { this.count = value; }
	}

	private Material textMaterial;
	public Material TextMaterial {
		get { return this.textMaterial; }
		set { this.textMaterial = value; }
	}
	
	private bool initialized = false;

	private void Awake() {
		if (this.textChanger != null) {
			this.textChanger.SetProgressChangeFinished(RequirementsChanged);
		}
		
		initialized = true;
	}

	/// <summary>
	/// Hooks, colors the text once and runs the zero check, so a requirement already at 0 is
	/// removed at once.
	/// </summary>
	public void InitCheck() {
		Hook();
		GemCountChanged();
		RequirementsChanged(Count);
	}

	private void RequirementsChanged(int value) {
		if (value == 0) {
			Unhook();
			
			// The 3 s delay leaves time for the gems to fly before the object goes.
			float destroyDelay = 3f;
			Destroy(this.gameObject, destroyDelay);
			Destroy(textChanger.gameObject);

			// The two gems fly to opposite sides and spin in opposite directions.
			int leftRight = Random.value < 0.5f ? 1 : -1;

			Rigidbody rb = gem.gameObject.AddComponent<Rigidbody>(); // Gem from the scene (not from the filter)
			rb.AddForce(new Vector3(leftRight*GetRandomXForce(), GetRandomYForce()));
			rb.AddTorque(-(new Vector3(0f, 0f, leftRight*GetRandomTorque())));

			rb = gemButton.gameObject.AddComponent<Rigidbody>(); // Gem from the filter
			rb.AddForce(new Vector3(-leftRight*GetRandomXForce(), GetRandomYForce()));
			rb.AddTorque(-(new Vector3(0f, 0f, -leftRight*GetRandomTorque())));
			
			if (GameUtils.PARTICLES_ON) {
				PoolManager.Pools["Particles"].Spawn(Managers.Prefabs.productRequirementDoneParticles, this.transform.position, Quaternion.identity);
			}
		}
	}

	/// <summary>
	/// Integer Random.Range excludes the maximum, so this gives 50 to 149.
	/// </summary>
	private int GetRandomXForce() {
		return Random.Range(50, 150);
	}

	private int GetRandomYForce() {
		return Random.Range(100, 250);
	}

	private int GetRandomTorque() {
		return Random.Range(10, 100);
	}

	private void GemCountChangedNoYellow() {
		int numberOfGems = Managers.Objects.ChestManager.GetNumberOfAllGemsOfType(this.gemType);
		Color newColor = numberOfGems >= Count ? Color.green : Color.red;
		TextMaterial.color = newColor;
	}

	/// <summary>
	/// With Count 4, holding 5 is green, 2 is yellow and 0 is red.
	/// </summary>
	private void GemCountChangedYellow() {
		int numberOfGems = Managers.Objects.ChestManager.GetNumberOfAllGemsOfType(this.gemType);
		Color newColor = Color.green;
		
		if (numberOfGems < Count) {
			newColor = Color.yellow;
		}
		if (numberOfGems <= 0) {
			newColor = Color.red;
		}
		
		TextMaterial.color = newColor;
	}

	private void Hook() {
		if (Managers.Gui.showYellowRequirements) {
			Managers.Objects.ChestManager.GemCountChanged += GemCountChangedYellow;
		} else {
			Managers.Objects.ChestManager.GemCountChanged += GemCountChangedNoYellow;
		}
	}

	/// <summary>
	/// Removes the handler that matches the flag's current value, so the flag must not change
	/// between Hook and Unhook.
	/// </summary>
	private void Unhook() {
		if (Managers.Gui.showYellowRequirements) {
			Managers.Objects.ChestManager.GemCountChanged -= GemCountChangedYellow;
		} else {
			Managers.Objects.ChestManager.GemCountChanged -= GemCountChangedNoYellow;
		}
	}
	
	private void GemCountChanged() {
		if (Managers.Gui.showYellowRequirements) {
			GemCountChangedYellow();
		} else {
			GemCountChangedNoYellow();
		}
	}
}
