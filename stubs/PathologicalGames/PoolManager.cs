// Stand-in for PathologicalGames PoolManager (PoolManager, SpawnPool), written for this project from EffectManager: pools really reuse despawned instances.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
    }

    public class SpawnPool : MonoBehaviour
    {
        public string poolName = "";
        // 可生成的预制体，按名字取用
        public List<Transform> prefabs = new List<Transform>();

        readonly List<Transform> spawned = new List<Transform>();
        readonly List<Transform> despawned = new List<Transform>();

        void Awake()
        {
            if (poolName == "") poolName = name.Replace("Pool", "");
            PoolManager.Pools[poolName] = this;
        }

        void OnDestroy()
        {
            SpawnPool p;
            if (PoolManager.Pools.TryGetValue(poolName, out p) && p == this) PoolManager.Pools.Remove(poolName);
        }

        public Transform Spawn(string prefabName)
        {
            despawned.RemoveAll(t => t == null);
            Transform inst = despawned.Find(t => t.name == prefabName);
            if (inst != null) despawned.Remove(inst);
            else
            {
                Transform prefab = prefabs.Find(t => t != null && t.name == prefabName);
                if (prefab == null) { Debug.LogError("SpawnPool " + poolName + ": no prefab " + prefabName); return null; }
                inst = Instantiate(prefab);
                inst.name = prefabName;
                inst.parent = transform;
            }
            spawned.Add(inst);
            inst.gameObject.SetActive(true);
            return inst;
        }

        public bool IsSpawned(Transform instance) { return instance != null && spawned.Contains(instance); }

        public void Despawn(Transform instance)
        {
            if (!spawned.Remove(instance)) { Debug.LogWarning("SpawnPool " + poolName + ": " + instance + " was not spawned here"); return; }
            instance.gameObject.SetActive(false);
            instance.parent = transform;
            despawned.Add(instance);
        }
    }
}
