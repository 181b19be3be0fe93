/*
 * On Awake, replaces this placeholder with an instance of prefab at the same position and
 * rotation, given the placeholder's world scale and parent and optionally renamed, then destroys
 * the placeholder. When selected in the editor it draws its three axes and an icon.
 */
using UnityEngine;
using System;

public class PrefabSpawner : MonoBehaviour {

	public GameObject prefab;
	
	public string prefabName = string.Empty;
	
	void Awake()
	{
		GameObject go = (GameObject)Instantiate(this.prefab, 
						this.transform.position,
						this.transform.rotation);
		
		go.transform.localScale = this.transform.lossyScale;
		go.transform.parent = this.transform.parent;
		
		// With an empty prefabName the instance keeps Unity's default clone name.
		if (!this.prefabName.Equals(string.Empty))
		{
			go.name = this.prefabName;
		}
		
		Destroy(this.gameObject);
	}
	
	void OnDrawGizmosSelected() 
	{
		Gizmos.color = Color.green;
        Vector3 direction = transform.position;
        Gizmos.DrawLine(direction, direction + transform.forward);
        Gizmos.DrawLine(direction, direction + transform.right);
		Gizmos.DrawLine(direction, direction + transform.up);
		
		Gizmos.DrawIcon(transform.position, "spawner.png");
      }
}
