// Replacement for the PoolManager package (PathologicalGames), with only the members that the
// game and the demo behaviours call: pools by name that hand out and take back instances.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public delegate void OnCreatedDelegate(SpawnPool pool);

    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
    }

    public class SpawnPoolsDict : Dictionary<string, SpawnPool>
    {
        internal readonly Dictionary<string, OnCreatedDelegate> created = new Dictionary<string, OnCreatedDelegate>();

        public void AddOnCreatedDelegate(string poolName, OnCreatedDelegate onCreated) =>
            created[poolName] = created.TryGetValue(poolName, out OnCreatedDelegate d) ? d + onCreated : onCreated;

        internal void add(SpawnPool pool)
        {
            this[pool.poolName] = pool;
            if (created.TryGetValue(pool.poolName, out OnCreatedDelegate onCreated)) onCreated(pool);
        }

        /// <summary>Destroys the pool's object and takes the pool off at once.</summary>
        public void Destroy(string poolName)
        {
            Object.Destroy(this[poolName].gameObject);
            Remove(poolName);
        }

        public void DestroyAll()
        {
            foreach (SpawnPool pool in Values) Object.Destroy(pool.gameObject);
            Clear();
        }
    }

    public class SpawnPool : MonoBehaviour
    {
        public string poolName = "";
        public List<Transform> spawned = new List<Transform>();
        public List<Transform> despawned = new List<Transform>();
        readonly Dictionary<Transform, GameObject> prefabs = new Dictionary<Transform, GameObject>();

        void Awake()
        {
            if (poolName == "") poolName = name;
            PoolManager.Pools.add(this);
        }

        void OnDestroy()
        {
            if (PoolManager.Pools.TryGetValue(poolName, out SpawnPool pool) && pool == this) PoolManager.Pools.Remove(poolName);
        }

        public Transform Spawn(GameObject prefab) => spawn(prefab, prefab.transform.position, prefab.transform.rotation);
        public ParticleSystem Spawn(ParticleSystem prefab, Vector3 position, Quaternion rotation) => spawn(prefab.gameObject, position, rotation).GetComponent<ParticleSystem>();
        public AudioSource Spawn(AudioSource prefab) => Spawn(prefab, prefab.transform.position, prefab.transform.rotation);
        public AudioSource Spawn(AudioSource prefab, Vector3 position, Quaternion rotation) => spawn(prefab.gameObject, position, rotation).GetComponent<AudioSource>();

        Transform spawn(GameObject prefab, Vector3 position, Quaternion rotation)
        {
            Transform t = despawned.Find(d => prefabs[d] == prefab);
            if (t) despawned.Remove(t);
            else
            {
                t = Instantiate(prefab).transform;
                t.SetParent(transform);
                prefabs[t] = prefab;
            }
            spawned.Add(t);
            t.position = position;
            t.rotation = rotation;
            t.gameObject.SetActive(true);
            t.GetComponent<ParticleSystem>()?.Play();
            t.GetComponent<AudioSource>()?.Play();
            t.gameObject.SendMessage("OnSpawned", this);
            return t;
        }

        /// <summary>Does nothing for an instance that is not out of the pool.</summary>
        public void Despawn(Transform instance)
        {
            if (!spawned.Remove(instance)) return;
            despawned.Add(instance);
            instance.gameObject.SetActive(false);
            instance.gameObject.SendMessage("OnDespawned", this);
        }

        public void Despawn(Transform instance, float seconds) => StartCoroutine(despawnLater(instance, seconds));

        IEnumerator despawnLater(Transform instance, float seconds)
        {
            yield return new WaitForSeconds(seconds);
            Despawn(instance);
        }
    }
}
