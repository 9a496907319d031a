// Stand-in for the PoolManager plug-in (global namespace): named spawn pools that reuse despawned copies of prefabs.
using System.Collections.Generic;
using UnityEngine;

public static class PoolManager
{
	public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
}

/// <summary>The pools by name; a pool is made on first use of its name (again after its scene is gone).</summary>
public class SpawnPoolsDict
{
	readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

	public SpawnPool this[string poolName]
	{
		get
		{
			if (!pools.TryGetValue(poolName, out SpawnPool pool) || pool == null)
			{
				var go = new GameObject(poolName + "Pool");
				pool = go.AddComponent<SpawnPool>();
				pool.poolName = poolName;
				pools[poolName] = pool;
			}
			return pool;
		}
	}
}

/// <summary>A pool's group object: spawned copies live under it.</summary>
public class SpawnPool : MonoBehaviour
{
	public string poolName = "";

	readonly Dictionary<Transform, List<Transform>> despawned = new Dictionary<Transform, List<Transform>>();
	readonly Dictionary<Transform, Transform> spawned = new Dictionary<Transform, Transform>();
	int made;

	public Transform Spawn(Transform prefab)
	{
		return Spawn(prefab, Vector3.zero, Quaternion.identity);
	}

	/// <summary>Reuses a despawned copy of the prefab or instantiates one, activates it and sends it OnSpawned.</summary>
	public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
	{
		if (!despawned.TryGetValue(prefab, out List<Transform> free))
		{
			free = new List<Transform>();
			despawned[prefab] = free;
		}
		free.RemoveAll(t => t == null);
		Transform inst;
		if (free.Count > 0)
		{
			inst = free[free.Count - 1];
			free.RemoveAt(free.Count - 1);
			inst.position = pos;
			inst.rotation = rot;
		}
		else
		{
			inst = Instantiate(prefab, pos, rot);
			inst.name = prefab.name + (++made).ToString("000");
			inst.SetParent(transform);
		}
		spawned[inst] = prefab;
		inst.gameObject.SetActive(true);
		inst.gameObject.BroadcastMessage("OnSpawned", SendMessageOptions.DontRequireReceiver);
		return inst;
	}

	/// <summary>Sends OnDespawned and deactivates the copy, keeping it for the next Spawn of its prefab.</summary>
	public void Despawn(Transform instance)
	{
		if (!spawned.TryGetValue(instance, out Transform prefab))
		{
			Debug.LogError(string.Format("SpawnPool {0}: {1} wasn't spawned from this pool.", poolName, instance.name));
			return;
		}
		spawned.Remove(instance);
		despawned[prefab].Add(instance);
		instance.gameObject.BroadcastMessage("OnDespawned", SendMessageOptions.DontRequireReceiver);
		instance.gameObject.SetActive(false);
	}
}
