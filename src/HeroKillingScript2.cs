/*
 * Works like the three-stage killing script, extended to four health stages, five materials and
 * four drop items. Start sums the four difficulty-adjusted stage sizes into actualLives, and
 * HeroHit lowers it by one per hit. Each hit picks the material for the stage the counter is now
 * in, drops an item on the exact hit that empties a stage and sends HeroKilled at zero. Dead stays
 * true once the counter is zero or below.
 */
using UnityEngine;

public class HeroKillingScript2 : MonoBehaviour {
	public Material mat1;
	public Material mat2;
	public Material mat3;
	public Material mat4;
	public Material mat5;
	
	private int lives1;
	private int lives2;
	private int lives3;
	private int lives4;
    	
	public Transform dropItem1;
	public Transform dropItem2;
	public Transform dropItem3;
	public Transform dropItem4;
	
	private int actualLives;
	
	public int ActualLives {
		get { return actualLives; }
	}
	
	public bool Dead {
		get { return actualLives <= 0; }
	}
	
	public AudioClip[] hitSounds;
	public int lives1Normal = 2;
	public int lives2Normal = 2;
	public int lives3Normal = 2;
	public int lives4Normal = 2;
		
	void Start () {	
		lives1 = Managers.Objects.Difficulty.GetBanditLife(lives1Normal);
		lives2 = Managers.Objects.Difficulty.GetBanditLife(lives2Normal);
		lives3 = Managers.Objects.Difficulty.GetBanditLife(lives3Normal);
		lives4 = Managers.Objects.Difficulty.GetBanditLife(lives4Normal);
		actualLives = lives1 + lives2 + lives3 + lives4;
	}
	
	void ModelClicked () {
		HeroHit();
	}
	
	public void HeroHit () {
		PlayHitSound();
		ShowParticles();
		SendMessage("HeroHitMessage");
		actualLives--;
		
		// Example with 2 lives per stage (total 8): 7 gives mat1, 6 gives mat2 and dropItem1, 4
		// gives mat3 and dropItem2, 2 gives mat4 and dropItem3, and 0 gives mat5, dropItem4 and
		// HeroKilled.
		if (actualLives > lives2 + lives3 + lives4) {
			ApplyMaterial(mat1);
			
		} else if (actualLives > lives3 + lives4) {
			ApplyMaterial(mat2);
			
			if (actualLives == lives2 + lives3 + lives4) {
				DropItem(dropItem1);
			}
							  
		} else if (actualLives > lives4) {
			ApplyMaterial(mat3);
		
			if (actualLives == lives3 + lives4) {
				DropItem(dropItem2);
			}
		} else if (actualLives > 0) {
			ApplyMaterial(mat4);
		
			if (actualLives == lives4) {
				DropItem(dropItem3);
			}
					
		} else if (actualLives == 0) {
			ApplyMaterial(mat5);
			DropItem(dropItem4);
			
			SendMessage("HeroKilled");
		}
	}
	
	void ApplyMaterial (Material mat) {
		foreach (SkinnedMeshRenderer mr in GetComponentsInChildren<SkinnedMeshRenderer>()) {
			mr.material = mat;
		}
	}
	
	void DropItem (Transform dropItem) {
		Transform instance = PoolManager.Pools["DropItems"].Spawn(dropItem);
		instance.parent = Managers.Objects.SweepingFloor.transform; 
		
		// random point around hero
		Vector2 random = Random.insideUnitCircle;
		Vector3 randomOffset = new Vector3(random.x, 0, random.y) * 1.5f;
		Vector3 point = transform.position + randomOffset;
		
		// point in XZ
		point = Managers.Display.CropPointToAreaXZ(point, Managers.Display.heroArea);
		instance.position = point + new Vector3(-1f, 0f, 0f);
	}
	
	void PlayHitSound () {
		// Random.Range with ints excludes the upper bound, so every clip can be picked; hitSounds
		// needs at least one entry or the index throws.
		AudioClip clip = hitSounds[Random.Range(0, hitSounds.Length)];
		audio.clip = clip;
		audio.Play();
	}
	
	void ShowParticles () {
		if (GameUtils.PARTICLES_ON) {
			PoolManager.Pools["Misc"].Spawn(Managers.Prefabs.slashPrefab, transform.position + new Vector3(0, 1, 0), Quaternion.identity);
		}
	}
}
