// Stand-in for MarchingBytes' EasyObjectPool (in the extended form this game calls): named pools of copies of a template object.
using System.Collections.Generic;
using UnityEngine;

namespace MarchingBytes
{
    public class EasyObjectPool : MonoBehaviour
    {
        class Pool
        {
            public GameObject template;
            public int size, created;
            public bool fixedSize;
            public readonly Stack<GameObject> available = new Stack<GameObject>();
        }

        // How a copy is made. The host may point it at the battle's SyncedInstantiate, so that pooled
        // projectiles get OnSyncedUpdate like their templates.
        public static System.Func<GameObject, GameObject> Copy = pTemplate => Instantiate(pTemplate);

        readonly Dictionary<string, Pool> pools = new Dictionary<string, Pool>();
        readonly Dictionary<GameObject, Pool> owners = new Dictionary<GameObject, Pool>();

        public bool HasPools(string pPoolName)
        {
            return pools.ContainsKey(pPoolName);
        }

        // Reserves the name while the template is still loading; GetObjectFromPool finds nothing in it until CreatePools.
        public void CreateEmptyPools(string pPoolName, int pPoolSize)
        {
            if (!pools.ContainsKey(pPoolName)) pools[pPoolName] = new Pool { size = pPoolSize };
        }

        public void CreatePools(string pPoolName, GameObject pTemplate, bool pPrewarm)
        {
            CreatePools(pPoolName, pTemplate, 1, false, pPrewarm);
        }

        // The template (a scene instance) is deactivated and kept under the pool; with pPrewarm the pool makes its
        // pPoolSize copies now, otherwise on demand. A pool that is not pFixedSize grows when all copies are out.
        public void CreatePools(string pPoolName, GameObject pTemplate, int pPoolSize = 1, bool pFixedSize = false, bool pPrewarm = true)
        {
            Pool pool;
            if (!pools.TryGetValue(pPoolName, out pool)) pools[pPoolName] = pool = new Pool();
            pool.template = pTemplate;
            pool.size = pPoolSize;
            pool.fixedSize = pFixedSize;
            pTemplate.SetActive(false);
            pTemplate.transform.SetParent(transform, false);
            while (pPrewarm && pool.created < pPoolSize) ReturnObjectToPool(NewObject(pool));
        }

        // Hands out an active copy, or null when the pool has no template yet or is fixed size and used up.
        public GameObject GetObjectFromPool(string pPoolName)
        {
            Pool pool;
            if (!pools.TryGetValue(pPoolName, out pool) || pool.template == null)
            {
                Debug.LogWarning("No pool ready with name: " + pPoolName);
                return null;
            }
            GameObject obj = null;
            while (obj == null && pool.available.Count > 0) obj = pool.available.Pop();
            if (obj == null)
            {
                if (pool.fixedSize && pool.created >= pool.size) return null;
                obj = NewObject(pool);
            }
            obj.SetActive(true);
            return obj;
        }

        public void ReturnObjectToPool(GameObject pObject)
        {
            Pool pool;
            if (!owners.TryGetValue(pObject, out pool))
            {
                Debug.LogWarning("Specified object is not a pooled instance: " + pObject.name);
                return;
            }
            if (pool.available.Contains(pObject)) return;
            pObject.SetActive(false);
            pObject.transform.SetParent(transform, false);
            pool.available.Push(pObject);
        }

        GameObject NewObject(Pool pPool)
        {
            GameObject obj = Copy(pPool.template);
            obj.transform.SetParent(transform, false);
            owners[obj] = pPool;
            pPool.created++;
            return obj;
        }
    }
}
