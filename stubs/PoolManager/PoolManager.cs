// Stand-in for PoolManager (PathologicalGames): named pools that reuse their instances.
// PoolManager.Pools.Create(name, owner) adds a SpawnPool to the owner and registers it under that name.
// A PrefabPool makes its preloadAmount instances at once, inactive under the pool's object. Spawn takes a
// despawned instance or makes a new one (a prefab spawned without a PrefabPool gets one), puts it under the
// given parent (else the pool's object), activates it, so that its OnEnable runs again, and sends it
// OnSpawned(pool). A spawned AudioSource plays and goes back to its pool once its clip has played, a spawned
// ParticleSystem once it is no longer alive (a blank clip: on the next frame; particles: after their duration). With
// limitInstances, at most limitAmount instances are spawned at once: a further spawn despawns and reuses the
// oldest one with limitFIFO, and returns null without. Despawn sends OnDespawned(pool),
// deactivates the instance and puts it back under the pool's object. Engine.Reset drops every pool.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PathologicalGames
{
	public static class PoolManager
	{
		public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
	}

	public class SpawnPoolsDict
	{
		public delegate void OnCreatedDelegate(SpawnPool pool);
		readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();
		readonly Dictionary<string, OnCreatedDelegate> onCreated = new Dictionary<string, OnCreatedDelegate>();

		internal SpawnPoolsDict()
		{
			Engine.Resetting += () =>
			{
				pools.Clear();
				onCreated.Clear();
			};
		}

		public SpawnPool this[string key] { get { return pools[key]; } }

		public SpawnPool Create(string poolName, GameObject owner)
		{
			SpawnPool pool = owner.AddComponent<SpawnPool>();
			pool.poolName = poolName;
			pools[poolName] = pool;
			if (onCreated.TryGetValue(poolName, out OnCreatedDelegate created)) created(pool);
			return pool;
		}

		public void AddOnCreatedDelegate(string poolName, OnCreatedDelegate createdDelegate)
		{
			onCreated.TryGetValue(poolName, out OnCreatedDelegate created);
			onCreated[poolName] = created + createdDelegate;
		}

		internal void Remove(SpawnPool pool)
		{
			if (pools.TryGetValue(pool.poolName, out SpawnPool found) && found == pool) pools.Remove(pool.poolName);
		}
	}

	public class PrefabPool
	{
		public Transform prefab;
		public int preloadAmount = 1;
		public bool limitInstances;
		public int limitAmount = 100;
		public bool limitFIFO;
		internal readonly List<Transform> spawned = new List<Transform>(), despawned = new List<Transform>();

		public PrefabPool(Transform prefab) { this.prefab = prefab; }

		internal Transform Make(SpawnPool pool)
		{
			Transform instance = Object.Instantiate(prefab);
			instance.SetParent(pool.transform);
			return instance;
		}

		// An instance to spawn: a despawned one, a new one, or the oldest spawned one (FIFO); null at the limit.
		internal Transform Take(SpawnPool pool)
		{
			spawned.RemoveAll(t => !t);
			despawned.RemoveAll(t => !t);
			if (despawned.Count == 0)
			{
				if (!limitInstances || spawned.Count < limitAmount) despawned.Add(Make(pool));
				else if (limitFIFO) pool.Despawn(spawned[0]);
				else return null;
			}
			Transform instance = despawned[0];
			despawned.RemoveAt(0);
			spawned.Add(instance);
			return instance;
		}
	}

	public class SpawnPool : MonoBehaviour
	{
		public string poolName = "";
		readonly List<PrefabPool> prefabPools = new List<PrefabPool>();

		public void CreatePrefabPool(PrefabPool prefabPool)
		{
			prefabPools.Add(prefabPool);
			int preload = prefabPool.limitInstances ? Mathf.Min(prefabPool.preloadAmount, prefabPool.limitAmount) : prefabPool.preloadAmount;
			while (prefabPool.despawned.Count < preload)
			{
				Transform instance = prefabPool.Make(this);
				instance.gameObject.SetActive(false);
				prefabPool.despawned.Add(instance);
			}
		}

		public Transform Spawn(Transform prefab) { return Spawn(prefab, Vector3.zero, Quaternion.identity, transform); }
		public Transform Spawn(Transform prefab, Transform parent) { return Spawn(prefab, Vector3.zero, Quaternion.identity, parent); }

		public AudioSource Spawn(AudioSource prefab, Vector3 pos, Quaternion rot)
		{
			AudioSource source = Spawn(prefab.transform, pos, rot, transform)?.GetComponent<AudioSource>();
			if (source == null) return null;
			source.Play();
			Despawn(source.transform, source.clip ? source.clip.length : 0);
			return source;
		}

		public ParticleSystem Spawn(ParticleSystem prefab, Vector3 pos, Quaternion rot)
		{
			ParticleSystem particles = Spawn(prefab.transform, pos, rot, transform)?.GetComponent<ParticleSystem>();
			if (particles != null) StartCoroutine(DespawnWhenDead(particles));
			return particles;
		}

		IEnumerator DespawnWhenDead(ParticleSystem particles)
		{
			do yield return null; while (particles.IsAlive(true));
			Despawn(particles.transform);
		}

		Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot, Transform parent)
		{
			PrefabPool prefabPool = prefabPools.FirstOrDefault(p => p.prefab == prefab);
			if (prefabPool == null) CreatePrefabPool(prefabPool = new PrefabPool(prefab));
			Transform instance = prefabPool.Take(this);
			if (instance == null) return null;
			instance.SetParent(parent);
			instance.position = pos;
			instance.rotation = rot;
			instance.gameObject.SetActive(true);
			instance.gameObject.SendMessage("OnSpawned", this, SendMessageOptions.DontRequireReceiver);
			return instance;
		}

		public void Despawn(Transform instance)
		{
			PrefabPool prefabPool = prefabPools.FirstOrDefault(p => p.spawned.Contains(instance));
			if (prefabPool == null) return;
			prefabPool.spawned.Remove(instance);
			prefabPool.despawned.Add(instance);
			instance.gameObject.SendMessage("OnDespawned", this, SendMessageOptions.DontRequireReceiver);
			instance.gameObject.SetActive(false);
			instance.SetParent(transform);
		}

		public void Despawn(Transform instance, float seconds) { StartCoroutine(DespawnLater(instance, seconds)); }

		IEnumerator DespawnLater(Transform instance, float seconds)
		{
			yield return new WaitForSeconds(seconds);
			Despawn(instance);
		}

		public void DespawnAll()
		{
			foreach (PrefabPool prefabPool in prefabPools)
				foreach (Transform instance in prefabPool.spawned.ToList()) Despawn(instance);
		}

		void OnDestroy() { PoolManager.Pools.Remove(this); }
	}
}
