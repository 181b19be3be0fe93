/*
 * While activated, pressing F3 starts one coroutine for each of the nine configured gem slots.
 * Each coroutine adds its gem to a cave chest that still has room and plays that chest's open
 * animation, then closes the chest 0.3 seconds later. StartCoroutine runs each coroutine up to its
 * first yield at once, so all gems are added before chest progress is refreshed.
 */
using UnityEngine;
using System.Collections;

public class AddGemsCheat : AbstractCheat {
	
	public GEM_TYPE gem1A;
	public GEM_TYPE gem1B;
	public GEM_TYPE gem1C;
	public GEM_TYPE gem2A;
	public GEM_TYPE gem2B;
	public GEM_TYPE gem2C;
	public GEM_TYPE gem3A;
	public GEM_TYPE gem3B;
	public GEM_TYPE gem3C;
	
	public AddGemsCheat() {
	}
	
	private void Update() {
		if (Activated) {
			if (Input.GetKeyDown("f3")) {
				AddGem(gem1A);
				AddGem(gem1B);
				AddGem(gem1C);
				AddGem(gem2A);
				AddGem(gem2B);
				AddGem(gem2C);
				AddGem(gem3A);
				AddGem(gem3B);
				AddGem(gem3C);
				
				ChestProgressScript.RefreshAllChestProgresses();
			}
		}
	}
	
	private void AddGem(GEM_TYPE type) {
		StartCoroutine(AddGemCoroutine(type));
	}
	
	private IEnumerator AddGemCoroutine(GEM_TYPE type) {
		// When no chest has room, chest is null, this gem is not added and no animation plays.
		GameObject chest = Managers.Objects.ChestManager.GetNotFullCaveChest();
		if (chest != null) {
			Chest chestScript = chest.GetComponent<Chest>();
			chestScript.AddGem(type);
			chestScript.AnimOpen();
			yield return new WaitForSeconds(0.3f);
			chestScript.AnimClose();
		}
	}
}
