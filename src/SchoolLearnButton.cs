/*
 * Handles buying one school lecture. Learn compares the player's essences with Price. On a
 * shortfall it plays a deny sound, marks the price and essence counters with particles, and sends
 * the not-enough event to the PlayMaker FSM. On success it sends the buy event, informs the
 * School, deducts essences, places an A-grade badge beside the button, and applies every upgrade
 * whose inspector flag is set. TryNotLearnt lets the School notify the button that was not chosen.
 */
using UnityEngine;

public class SchoolLearnButton : MonoBehaviour {
	
	private School school;
	
	public School School {
		get {
			return school;
		}
		set {
			school = value;
		}
	}
	
	public PlayMakerFSM buyFsm;
	
	public string buyEvent = "ITEM_CHOSEN";
	
	public string nonBuyEvent = "ITEM_NOT_CHOSEN";
	
	public string notEnoughtEssencesEvent = "NOT_ENOUGH_ESSENCES";

	/// <summary>
	/// School overwrites this from its price table, and sets it to zero when a saved purchase is
	/// replayed.
	/// </summary>
	private int price = 100;
	
	public int Price {
		get {
			return price;
		}
		set {
			price = value;
		}
	}
	
	/// <summary>
	/// The badge position is in the parent's local space, and the rotation is in Euler degrees
	/// applied as a world rotation.
	/// </summary>
	public Vector3 aGradeLocalPosition = new Vector3(4.5f, 1.2f, -2f);
	
	public Vector3 aGradeRotation = new Vector3(0f, 0f, -30f);
	
	/// <summary>
	/// Each flag marks an upgrade this lecture grants; several may be set, and all of them are
	/// applied on purchase.
	/// </summary>
	public bool chef2;
	public bool chef3;
	public bool chest2;
	public bool chest3;
	public bool food2;
	public bool food3;
	public bool gnome2;
	public bool gnome3;
	public bool imp2;
	public bool imp3;
	public bool troll2;
	public bool troll3;
	public bool frog2;
	public bool frog3;
	public bool whisp2;
	public bool whisp3;
	public bool foodRack2;
	public bool foodRack3;
	public bool mamaCursor2;
	public bool freezeTime2;
	public bool freezeTime3;
	public bool partyTime2;
	public bool partyTime3;
	public bool cavePopulationA;
	public bool cavePopulationB;
	
	
	private bool learnt = false;
	
	
	/// <summary>
	/// Returns true and sends the not-chosen event only for a button that was not bought. A bought
	/// button returns false without touching its FSM.
	/// </summary>
	public bool TryNotLearnt() {
		if ( !learnt ) {
			buyFsm.Fsm.Event( nonBuyEvent );
			return true;
		}
		
		return false;
	}
	
	public void Learn() {
		// The test is strictly less than, so essences equal to the price are enough, and a price
		// of zero passes unless essences are negative.
		if ( Managers.Player.Essences < Price ) {
			Managers.Audio.Deny.Play();
			
			PoolManager.Pools[ "Particles" ].Spawn(
					Managers.Prefabs.GUIMarker,
					school.lecturePriceText.transform.position + new Vector3(0.6f, -0.2f, 0.0f),
					Quaternion.identity );
			PoolManager.Pools[ "Particles" ].Spawn(
					Managers.Prefabs.GUIMarker,
					school.essenceCountText.transform.position + new Vector3(0.6f, -0.2f, 0.0f),
					Quaternion.identity );

			buyFsm.Fsm.Event( notEnoughtEssencesEvent );
			return;
		}
		
		buyFsm.Fsm.Event( buyEvent );
		// Must be set before school.LectureLearnt, which calls TryNotLearnt on both buttons to
		// find the unchosen one; if set later, this button would also report itself as not learnt.
		learnt = true;
		
		school.LectureLearnt();
		
		// The School is informed first; the check above guarantees that Essences is at least Price
		// here.
		Managers.Player.Essences -= Price;
		Managers.Audio.Cash.Play();
		
		GameObject aGradePrefab = (GameObject) Instantiate(Managers.Prefabs.schoolAGradePrefab);
		
		aGradePrefab.transform.parent = this.gameObject.transform.parent;
		aGradePrefab.transform.localPosition = aGradeLocalPosition;
		aGradePrefab.transform.rotation = Quaternion.Euler(aGradeRotation);
		
		
		// The Buy methods run in a fixed order, and each returns at once when its flag is clear.
		BuyChef2();
		BuyChef3();
		
		BuyChest2();
		BuyChest3();
		
		BuyFood2();
		BuyFood3();
		
		BuyGnome2();
		BuyGnome3();
		
		BuyImp2();
		BuyImp3();
		
		BuyTroll2();
		BuyTroll3();
		
		BuyFrog2();
		BuyFrog3();
		
		BuyWhisp2();
		BuyWhisp3();
		
		BuyFoodRack2();
		BuyFoodRack3();
		
		BuyMamaCursor2();
		
		BuyFreezeTime2();
		BuyFreezeTime3();
		
		BuyPartyTime2();
		BuyPartyTime3();
		
		BuyCavePopulationA();
		BuyCavePopulationB();
	}
	
	private void BuyChef2() {
		if ( !chef2 )
			return;

		Managers.Player.Chef2Upgrade = true;
	}
	
	private void BuyChef3() {
		if ( !chef3 )
			return;
		
		Managers.Player.Chef3Upgrade = true;
	}
	
	private void BuyChest2() {
		if ( !chest2 )
			return;

		Managers.Player.Chest2Upgrade = true;
		// Refreshes all chest progress displays after the upgrade flag changes.
		ChestProgressScript.RefreshAllChestProgresses();
	}
	
	private void BuyChest3() {
		if ( !chest3 )
			return;

		Managers.Player.Chest3Upgrade = true;
		ChestProgressScript.RefreshAllChestProgresses();
	}
	
	private void BuyFood2() {
		if ( !food2 )
			return;

		Managers.Player.Food2Upgrade = true;
	}
	
	private void BuyFood3() {
		if ( !food3 )
			return;

		Managers.Player.Food3Upgrade = true;
	}
	
	private void BuyImp2() {
		if ( !imp2 )
			return;

		Managers.Player.Gnome2Upgrade = true;
	}
	
	private void BuyImp3() {
		if ( !imp3 )
			return;

		Managers.Player.Gnome3Upgrade = true;
	}

	private void BuyGnome2() {
		if ( !gnome2 )
			return;

		Managers.Player.Gremlin2Upgrade = true;
	}
	
	private void BuyGnome3() {
		if ( !gnome3 )
			return;

		Managers.Player.Gremlin3Upgrade = true;
	}
	
	private void BuyTroll2() {
		if ( !troll2 )
			return;

		Managers.Player.Troll2Upgrade = true;
	}
	
	private void BuyTroll3() {
		if ( !troll3 )
			return;

		Managers.Player.Troll3Upgrade = true;
	}
	
	private void BuyFrog2() {
		if ( !frog2 )
			return;

		Managers.Player.Frog2Upgrade = true;
	}
	
	private void BuyFrog3() {
		if ( !frog3 )
			return;

		Managers.Player.Frog3Upgrade = true;
	}
	
	private void BuyWhisp2() {
		if ( !whisp2 )
			return;

		Managers.Player.Whisp2Upgrade = true;
	}
	
	private void BuyWhisp3() {
		if ( !whisp3 )
			return;

		Managers.Player.Whisp3Upgrade = true;
	}
	
	private void BuyFoodRack2() {
		if ( !foodRack2 )
			return;

		Managers.Player.FoodRack2Upgrade = true;
		
		// The fill-rack buttons are rebuilt after the flag changes, as in BuyFoodRack3.
		Managers.Gui.RecreateFillRackButtons();
	}
	
	private void BuyFoodRack3() {
		if ( !foodRack3 )
			return;

		Managers.Player.FoodRack3Upgrade = true;
		
		Managers.Gui.RecreateFillRackButtons();
	}
	
	private void BuyMamaCursor2() {
		if ( !mamaCursor2 )
			return;

		Managers.Player.MamaCursor2Upgrade = true;
	}
	
	private void BuyFreezeTime2() {
		if ( !freezeTime2 )
			return;

		Managers.Player.FreezeTime2Upgrade = true;
	}
	
	private void BuyFreezeTime3() {
		if ( !freezeTime3 )
			return;

		Managers.Player.FreezeTime3Upgrade = true;
	}
	
	private void BuyPartyTime2() {
		if ( !partyTime2 )
			return;

		Managers.Player.PartyTime2Upgrade = true;
	}
	
	private void BuyPartyTime3() {
		if ( !partyTime3 )
			return;

		Managers.Player.PartyTime3Upgrade = true;
	}
	
	private void BuyCavePopulationA() {
		if ( !cavePopulationA )
			return;

		Managers.Player.CavePopulationAUpgrade = true;
	}
	
	private void BuyCavePopulationB() {
		if ( !cavePopulationB )
			return;

		Managers.Player.CavePopulationBUpgrade = true;
	}
}
