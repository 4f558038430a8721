/*
 * Creates scene objects through TrueSyncHolder.Instance.SyncedInstantiate instead of a plain
 * instantiate. The prefab comes either directly from the caller or from a Resources path, loaded
 * synchronously or through the ResourceAsyncLoader callback. After creation, the overloads differ
 * only in how they parent, place, scale or activate the new object. SpawnPrefabFromResource is the
 * exception: it loads the asset but creates no instance.
 */
using Gunplay.Game;
using System;
using UnityEngine;

namespace EvtaRio.Library
{
    public class GameObjectSpawner
    {
        /// <summary>
        /// Spawn GameObject from pPrefab, and set the parent as pParent, the localPosition and localScale are Vector3.zero and Vector3.one respectively.
        /// </summary>
        /// <param name="pPrefab"></param>
        /// <param name="pParent"></param>
        /// <returns></returns>
        public static GameObject Spawn(GameObject pPrefab, Transform pParent)
        {
            // Zero local position and unit scale put the object exactly at the parent's origin at
            // its natural size.
            return Spawn(pPrefab, pParent, Vector3.zero, Vector3.one);
        }

        /// <summary>
        /// Spawn GameObject from pPrefab, and set the position of spawned GameObject is pPosition, the parent as pParent, and localScale as Vector3.one.
        /// </summary>
        /// <param name="pPrefab"></param>
        /// <param name="pParent"></param>
        /// <param name="pPosition"></param>
        /// <returns></returns>
        public static GameObject Spawn(GameObject pPrefab, Transform pParent, Vector3 pPosition)
        {
            return Spawn(pPrefab, pParent, pPosition, Vector3.one);
        }

        /// <summary>
        /// Spawn GameObject from pPrefab, set the parent as pParent, the localPosition and localScale as pPosition and pScale.
        /// </summary>
        /// <param name="pPrefab"></param>
        /// <param name="pParent"></param>
        /// <param name="pPosition"></param>
        /// <param name="pScale"></param>
        /// <returns></returns>
        public static GameObject Spawn(GameObject pPrefab, Transform pParent, Vector3 pPosition, Vector3 pScale)
        {
            GameObject spawnObject = TrueSyncHolder.Instance.SyncedInstantiate(pPrefab);
            // SetParent without a second argument keeps world values, but local position and scale
            // are overwritten next, so only the world rotation carries over from instantiation.
            spawnObject.transform.SetParent(pParent);
            spawnObject.transform.localPosition = pPosition;
            spawnObject.transform.localScale = pScale;

            return spawnObject;
        }

        public static GameObject SpawnFromResource(string pPath)
        {
            UnityEngine.Object resource = Resources.Load(pPath);

            if (null == resource)
            {
                Debug.LogError("Fail to load " + pPath);
            }
            GameObject target = resource as GameObject;
            // Synchronous load: the asset is in memory before this call returns.
            GameObject baseObj = TrueSyncHolder.Instance.SyncedInstantiate(target);

            return baseObj;
        }

        public static void AsyncSpawnFromResource(string pPath, Action<GameObject> pDoneCallback)
        {
            // The spawn happens inside the completion callback, so the object exists only once the
            // loader finishes. A null pDoneCallback is allowed and is simply not called.
            MonoBehaviorSingleton<ResourceAsyncLoader>.Instance.Load(pPath, (UnityEngine.Object prefab) =>
            {
                GameObject target = prefab as GameObject;
                GameObject baseObj = TrueSyncHolder.Instance.SyncedInstantiate(target);
                pDoneCallback?.Invoke(baseObj);
            });
        }

        public static GameObject SpawnFromResource(string pPath, Transform pParent, bool pIsActive)
        {
            UnityEngine.Object resource = Resources.Load(pPath);

            if (null == resource)
            {
                Debug.LogError("Fail to load " + pPath);
            }
            GameObject target = resource as GameObject;
            GameObject baseObj = TrueSyncHolder.Instance.SyncedInstantiate(target);
            // The default SetParent keeps the object's world position rather than adopting the
            // parent's local space.
            baseObj.transform.SetParent(pParent);
            baseObj.SetActive(pIsActive);

            return baseObj;
        }

        public static GameObject SpawnFromResource(string pPath, Transform pParent, bool pIsActive, bool worldPositionStays)
        {
            UnityEngine.Object resource = Resources.Load(pPath);

            if (null == resource)
            {
                Debug.LogError("Fail to load " + pPath);
            }
            GameObject target = resource as GameObject;
            GameObject baseObj = TrueSyncHolder.Instance.SyncedInstantiate(target);
            // With worldPositionStays false, the object's current local transform values are
            // reused relative to the new parent; with true, its world placement is preserved.
            baseObj.transform.SetParent(pParent, worldPositionStays);
            baseObj.SetActive(pIsActive);

            return baseObj;
        }

        /// <summary>
        /// Returns the loaded asset itself, with no instance made. The result is null when the load
        /// fails or the asset is not a GameObject.
        /// </summary>
        public static GameObject SpawnPrefabFromResource(string pPath)
        {
            UnityEngine.Object resource = Resources.Load(pPath);

            if (null == resource)
            {
                Debug.LogError("Fail to load " + pPath);
            }
            return resource as GameObject;
        }
    }
}
