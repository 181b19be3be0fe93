using UnityEngine;

/// <summary>
/// Replaces itself at load with a configured Debris instance using this spawner's transform and
/// parent.
/// </summary>
public class DebrisPrefabSpawner : MonoBehaviour {
	
	// a prefab is needed for each spawner
	public GameObject prefab;
	
	// optional
	public string prefabName = string.Empty;
	
	public float timeToRemove = 60;
	
	public int popCapIncreasement = 1;
	
	public bool spawnTreasure;
	
	public GameObject treasurePrefab;
	public int treasureValue = 100;
	
	void Awake () {
		GameObject newPrefab = (GameObject) Instantiate(prefab, transform.position, transform.rotation);
		newPrefab.transform.parent = transform.parent;
		// localScale is copied, so the result matches only if both share the same parent, which
		// the line above ensures.
		newPrefab.transform.localScale = transform.localScale;
		
		// The prefab must carry a Debris component or this throws.
		Debris d = newPrefab.GetComponent<Debris>();
		d.timeToRemove = timeToRemove;
		d.popCapIncreasement = popCapIncreasement;
		d.spawnTreasure = spawnTreasure;
		d.treasurePrefab = treasurePrefab;
		d.treasureValue = treasureValue;
		
		// An empty prefabName keeps the default instantiated name.
		if(!prefabName.Equals(string.Empty)){
			newPrefab.name = prefabName;
		}
		
		// The spawner is only a placeholder and removes itself once its copy exists.
		Destroy(gameObject);
	}
	
	void OnDrawGizmosSelected(){
		Gizmos.color = Color.green;
		
		Vector3 p = transform.position;
		Gizmos.DrawLine(p, p + transform.forward);
		Gizmos.DrawLine(p, p + transform.right);
		Gizmos.DrawLine(p, p + transform.up);
		
		Gizmos.DrawIcon(transform.position, "spawner.png");
	}
}
