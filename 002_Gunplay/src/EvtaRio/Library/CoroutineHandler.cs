/*
 * Starts a coroutine on the given MonoBehaviour only in play mode; outside play mode the routine
 * is dropped without running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace EvtaRio.Library
{
    public class CoroutineHandler
    {
        public static void RunCoroutine(MonoBehaviour pRuntimeRunner, IEnumerator pRoutine)
        {
            if (Application.isPlaying)
            {
                pRuntimeRunner.StartCoroutine(pRoutine);
            }
        }
    }
}
