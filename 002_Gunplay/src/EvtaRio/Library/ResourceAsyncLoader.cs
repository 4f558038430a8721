/*
 * Loads an asset from the Resources folder outside the caller's frame: the callback receives it on
 * the next frame, as an asynchronous load would.
 */
using System;
using System.Collections;
using UnityEngine;
using Object = UnityEngine.Object;

namespace EvtaRio.Library
{
    public class ResourceAsyncLoader : MonoBehaviorSingleton<ResourceAsyncLoader>
    {
        public void Load(string pPath, Action<Object> pLoadFinished)
        {
            StartCoroutine(LoadRoutine(pPath, pLoadFinished));
        }

        private IEnumerator LoadRoutine(string pPath, Action<Object> pLoadFinished)
        {
            yield return null;
            pLoadFinished(Resources.Load(pPath));
        }
    }
}
