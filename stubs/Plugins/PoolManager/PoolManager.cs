// Stands in for the PoolManager plug-in: named pools of instances that are spawned, despawned and reused.
using System.Collections.Generic;
using UnityEngine;

public static class PoolManager
{
	public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
}

/// <summary>The pools by name. The pools lived in the scenes; here one is made on first use, and made again once
/// a new world has destroyed it.</summary>
public class SpawnPoolsDict
{
	private readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

	public SpawnPool this[string poolName]
	{
		get
		{
			SpawnPool pool;
			if (!pools.TryGetValue(poolName, out pool) || pool == null)
			{
				pool = new GameObject(poolName).AddComponent<SpawnPool>();
				pools[poolName] = pool;
			}
			return pool;
		}
	}
}

/// <summary>A pool: its object (group) holds its instances, each prefab's despawned ones wait there for reuse.</summary>
public class SpawnPool : MonoBehaviour
{
	private readonly Dictionary<Transform, List<Transform>> instances = new Dictionary<Transform, List<Transform>>();
	private readonly HashSet<Transform> spawned = new HashSet<Transform>();

	public Transform group
	{
		get { return transform; }
	}

	public Transform Spawn(Transform prefab)
	{
		return Spawn(prefab, prefab.position, prefab.rotation);
	}

	/// <summary>Reuses a despawned instance of the prefab or makes a new one, puts it under group at the pose,
	/// activates it and sends it OnSpawned.</summary>
	public Transform Spawn(Transform prefab, Vector3 position, Quaternion rotation)
	{
		List<Transform> list;
		if (!instances.TryGetValue(prefab, out list))
		{
			list = new List<Transform>();
			instances[prefab] = list;
		}
		// Instances destroyed with a parent they were moved under are gone from the pool.
		list.RemoveAll(delegate(Transform i) { return i == null; });
		spawned.RemoveWhere(delegate(Transform i) { return i == null; });
		Transform instance = list.Find(delegate(Transform i) { return !spawned.Contains(i); });
		if (instance == null)
		{
			instance = (Transform)Instantiate(prefab, position, rotation);
			list.Add(instance);
		}
		instance.parent = group;
		instance.position = position;
		instance.rotation = rotation;
		spawned.Add(instance);
		instance.gameObject.SetActiveRecursively(true);
		instance.gameObject.SendMessage("OnSpawned", SendMessageOptions.DontRequireReceiver);
		return instance;
	}

	public ParticleEmitter Spawn(ParticleEmitter prefab, Vector3 position, Quaternion rotation)
	{
		return Spawn(prefab.transform, position, rotation).GetComponent<ParticleEmitter>();
	}

	/// <summary>Sends OnDespawned and deactivates the instance, which waits for reuse.</summary>
	public void Despawn(Transform instance)
	{
		if (!spawned.Remove(instance))
		{
			Debug.LogWarning("Pool " + name + ": " + instance.name + " is not spawned here; not despawned.");
			return;
		}
		instance.gameObject.SendMessage("OnDespawned", SendMessageOptions.DontRequireReceiver);
		instance.gameObject.SetActiveRecursively(false);
	}

	public bool IsSpawned(Transform instance)
	{
		return instance != null && spawned.Contains(instance);
	}
}
