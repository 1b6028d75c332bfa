using UnityEngine;
using System.Collections.Generic;

public class ObjectPoolingManager : Singleton<ObjectPoolingManager>
{
	class Pool
	{
		public GameObject prefab;
		public int max;
		public List<GameObject> objects = new List<GameObject>();
	}

	Dictionary<string, Pool> pools = new Dictionary<string, Pool>();

	// Makes count inactive copies kept under the prefab's name; a name already pooled stays as it is.
	public void CreatePool(GameObject prefab, int count, int max)
	{
		if (pools.ContainsKey(prefab.name))
			return;
		Pool pool = new Pool { prefab = prefab, max = max };
		pools[prefab.name] = pool;
		for (int i = 0; i < count; i++)
			AddObject(pool);
	}

	public List<GameObject> GetObjects(string name)
	{
		return pools[name].objects;
	}

	// An inactive copy for the caller to activate, else a new one while the pool is under max, else null.
	public GameObject GetObject(string name)
	{
		Pool pool = pools[name];
		foreach (GameObject go in pool.objects)
		{
			if (!go.activeSelf)
				return go;
		}
		return (pool.objects.Count < pool.max) ? AddObject(pool) : null;
	}

	GameObject AddObject(Pool pool)
	{
		GameObject go = Instantiate(pool.prefab);
		go.SetActive(false);
		pool.objects.Add(go);
		return go;
	}
}
