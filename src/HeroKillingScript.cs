/*
 * Splits a hero's health into three consecutive stages whose sizes come from the difficulty
 * settings at Start, and their sum is the counter that each HeroHit lowers by one. A hit plays a
 * random sound, spawns a slash effect and sends HeroHitMessage. It then sets the skinned meshes'
 * material for the current stage and drops a pooled item when a stage runs out; reaching zero
 * sends HeroKilled.
 */
using UnityEngine;

public class HeroKillingScript : MonoBehaviour {
	public Material mat1;
	public Material mat2;
	public Material mat3;
	public Material mat4;
	
	private int lives1;
	private int lives2;
	private int lives3;
    	
	public Transform dropItem1;
	public Transform dropItem2;
	public Transform dropItem3;
	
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
		
	void Start () {	
		lives1 = Managers.Objects.Difficulty.GetBanditLife(lives1Normal);
		lives2 = Managers.Objects.Difficulty.GetBanditLife(lives2Normal);
		lives3 = Managers.Objects.Difficulty.GetBanditLife(lives3Normal);
		actualLives = lives1 + lives2 + lives3;
	}
	
	void ModelClicked () {
		HeroHit();
	}
	
	public void HeroHit () {
		PlayHitSound();
		ShowParticles();
		// Sent before the decrement, so receivers reading ActualLives still see the value from
		// before the hit.
		SendMessage("HeroHitMessage");
		actualLives--;
		
		// With 2, 2 and 2 lives: 5 keeps mat1, 4 gives mat2 and dropItem1, 2 gives mat3 and
		// dropItem2, and 0 gives mat4, dropItem3 and HeroKilled; below zero no branch matches.
		if (actualLives > lives2 + lives3) {
			ApplyMaterial(mat1);
			
		} else if (actualLives > lives3) {
			ApplyMaterial(mat2);
			
			if (actualLives == lives2 + lives3) {
				DropItem(dropItem1);
			}
							  
		} else if (actualLives > 0) {
			ApplyMaterial(mat3);
		
			if (actualLives == lives3) {
				DropItem(dropItem2);
			}
					
		} else if (actualLives == 0) {
			ApplyMaterial(mat4);
			
			DropItem(dropItem3);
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
		// The 1-unit shift toward -X comes after cropping, so heroArea does not limit it.
		instance.position = point + new Vector3(-1f, 0f, 0f);
	}
	
	void PlayHitSound () {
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
