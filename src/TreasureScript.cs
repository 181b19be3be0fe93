/*
 * Clickable treasure that adds its value to the player's money, shows a signed gold text and
 * destroys itself. It is made clickable or non-clickable by restoring or zeroing the child box
 * collider size recorded at Start. It can also spawn a black dragon under the nests at its own
 * position on Start.
 */
using UnityEngine;

public class TreasureScript : MonoBehaviour
{
	private Vector3 size;
	public int treasureValue = 100;
    public bool blackDragon = false;
    public GameObject blackDragonPrefab;

    public int TreasureValue
    {
        get { return treasureValue; }
        set { treasureValue = value; }
    }

	// Use this for initialization
	void Start () {
		// Saves the collider size so MakeClickable can restore it after MakeNonClickable has set
		// it to zero.
		size = GetComponentInChildren<BoxCollider>().size;
        if (blackDragon)
        {
            GameObject bDragon = (GameObject)Instantiate(blackDragonPrefab);
            bDragon.transform.parent = Managers.Objects.Nests.transform;
            bDragon.transform.position = transform.position;
            bDragon.transform.rotation = Quaternion.Euler(new Vector3(30, 0, 0));
            // The population change is raised right after the dragon is placed.
            Managers.Player.TriggerPopulationChanged();
        }
	}

	public void ModelClicked() {
		Managers.Audio.Cash.Play();
		Managers.Player.Money += TreasureValue;
		
		Transform newInfoBox = PoolManager.Pools["Misc"].Spawn(Managers.Prefabs.goldInfoIcon, transform.position + new Vector3(0, 1, -1), Quaternion.Euler(30, 0, 0));
		
		// Example: 100 gives "+100", -20 gives "-20", and zero gives "+0".
		string text = (TreasureValue >= 0) ? "+" + TreasureValue : "" + TreasureValue; 
		
		newInfoBox.GetComponent<GraphicalInfoText>().SetText(text);
		Destroy(gameObject);
	}
	
	public void MakeClickable() {
		// Restores the size saved in Start, so before Start has run it sets a zero size.
		GetComponentInChildren<BoxCollider>().size = size;
	}
	
	public void MakeNonClickable() {
		GetComponentInChildren<BoxCollider>().size = Vector3.zero;
	}
}
