// Small replacement of PathologicalGames PoolManager: PoolManager.Pools[name] gives a SpawnPool (made on first
// use). Spawn hands back an active instance of the prefab at the given place: a despawned one of that prefab
// when there is one (it keeps its scale and parent), else a new copy. Despawn deactivates the instance.
// Engine.Reset empties the pools.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	public static class PoolManager
	{
		public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
	}

	public class SpawnPoolsDict
	{
		readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

		internal SpawnPoolsDict()
		{
			UnityEngine.StandIn.Engine.Resetting += pools.Clear;
		}

		public SpawnPool this[string poolName]
		{
			get
			{
				SpawnPool pool;
				if (!pools.TryGetValue(poolName, out pool))
					pools[poolName] = pool = new SpawnPool();
				return pool;
			}
		}
	}

	public class SpawnPool
	{
		readonly Dictionary<Transform, Transform> prefabOf = new Dictionary<Transform, Transform>();
		readonly Dictionary<Transform, List<Transform>> despawned = new Dictionary<Transform, List<Transform>>();

		public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
		{
			List<Transform> free;
			if (despawned.TryGetValue(prefab, out free))
			{
				free.RemoveAll(t => t == null);
				if (free.Count > 0)
				{
					Transform reused = free[free.Count - 1];
					free.RemoveAt(free.Count - 1);
					reused.position = pos;
					reused.localRotation = rot;
					reused.gameObject.SetActive(true);
					return reused;
				}
			}
			GameObject instance = Object.Instantiate(prefab.gameObject, pos, rot) as GameObject;
			instance.SetActive(true);
			prefabOf[instance.transform] = prefab;
			return instance.transform;
		}

		public void Despawn(Transform instance)
		{
			instance.gameObject.SetActive(false);
			Transform prefab;
			if (!prefabOf.TryGetValue(instance, out prefab))
				return;
			List<Transform> free;
			if (!despawned.TryGetValue(prefab, out free))
				despawned[prefab] = free = new List<Transform>();
			if (!free.Contains(instance))
				free.Add(instance);
		}
	}
}
