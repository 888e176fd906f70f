/*
 * Recycles prefab instances instead of destroying them. Spawn reuses the most recently pooled
 * instance of a prefab, or instantiates one if none is pooled, then reparents and activates it and
 * records it as spawned. RecycleAll deactivates every recorded instance of that prefab and moves
 * it under a shared root, back into the pool. Both tables are static and keyed by the prefab
 * itself, so callers must pass the prefab and not an instance.
 */
using System.Collections.Generic;
using UnityEngine;

public static class ObjectPoolExtensions
{
	static Dictionary<GameObject, List<GameObject>> g_Pooled = new Dictionary<GameObject, List<GameObject>>();
	static Dictionary<GameObject, List<GameObject>> g_Spawned = new Dictionary<GameObject, List<GameObject>>();
	static GameObject g_PoolRoot;

	public static GameObject Spawn(this GameObject prefab, Transform parent)
	{
		GameObject obj = null;

		List<GameObject> pooled;
		if (g_Pooled.TryGetValue(prefab, out pooled))
		{
			// Entries that compare equal to null, as destroyed Unity objects do, are popped and
			// dropped until a live one turns up.
			while (obj == null && pooled.Count > 0)
			{
				obj = pooled[pooled.Count - 1];
				pooled.RemoveAt(pooled.Count - 1);
			}
		}

		if (obj == null)
		{
			obj = (GameObject)UnityEngine.Object.Instantiate(prefab);
		}

		obj.transform.SetParent(parent, false);
		obj.SetActive(true);

		List<GameObject> spawned;
		if (!g_Spawned.TryGetValue(prefab, out spawned))
		{
			spawned = new List<GameObject>();
			g_Spawned[prefab] = spawned;
		}
		spawned.Add(obj);

		return obj;
	}

	public static void RecycleAll(this GameObject prefab)
	{
		List<GameObject> spawned;
		if (!g_Spawned.TryGetValue(prefab, out spawned))
		{
			return;
		}

		List<GameObject> pooled;
		if (!g_Pooled.TryGetValue(prefab, out pooled))
		{
			pooled = new List<GameObject>();
			g_Pooled[prefab] = pooled;
		}

		if (g_PoolRoot == null)
		{
			// Created on first use. It is created again if the old root has since been destroyed,
			// because it then compares equal to null.
			g_PoolRoot = new GameObject("ObjectPool");
		}

		foreach (GameObject obj in spawned)
		{
			if (obj != null)
			{
				obj.SetActive(false);
				obj.transform.SetParent(g_PoolRoot.transform, false);
				pooled.Add(obj);
			}
		}

		spawned.Clear();
	}
}
