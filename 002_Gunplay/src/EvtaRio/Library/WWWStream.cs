/*
 * Loads text from a URL or file path with UnityEngine.WWW inside a coroutine on a lazily created
 * singleton component, then reports the result to a callback. The singleton's GameObject survives
 * scene loads, so a request started before a load still finishes. Each Load starts its own
 * coroutine. The callback receives the path with the downloaded text, or with null after the error
 * is logged.
 */
using UnityEngine;
using System.Collections;
using CynoFen;
using System;
namespace EvtaRio.Library
{
    public class WWWStream : MonoBehaviour
    {
        //------------------------------------------------

        //------------------------------------------------
        private static WWWStream instance = null;
        public static WWWStream Instance
        {
            get
            {
                if (instance == null)
                {
                    GameObject _go = new GameObject("WWWStream");
                    instance = _go.AddComponent<WWWStream>();
                    MonoBehaviour.DontDestroyOnLoad(_go);
                }

                return instance;
            }
        }

        //===============================================================

        // functions
        public void Load(string pPath, System.Action<string, object> pDoneCallback)
        {
            StartCoroutine(this.LoadFromWWW(pPath, pDoneCallback));
        }

        //-----------------------------------------        
        private IEnumerator LoadFromWWW(string pPath, Action<string, object> pDoneCallback)
        {
            Debug.Log("Streaming Path: " + pPath);
            WWW _www = new UnityEngine.WWW(pPath);
            // Yielding the WWW object suspends the coroutine until the request completes; the WWW
            // is disposed only after the callback returns.
            yield return _www;

            if (string.IsNullOrEmpty(_www.error))
            {
                if (pDoneCallback != null)
                    pDoneCallback(pPath, _www.text);
            }
            else
            {
                Debug.LogError("WWW Call Error:" + _www.error);
                if (pDoneCallback != null)
                    pDoneCallback(pPath, null);
            }
            _www.Dispose();
        }
        //===============================================================
    }
}
