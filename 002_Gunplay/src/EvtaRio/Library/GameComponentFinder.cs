/*
 * Finds a scene object by name and returns its component of type T. If no such object exists, it
 * logs an error and returns T's default.
 */
using UnityEngine;

namespace EvtaRio.Library
{
    public class GameComponentFinder
    {

        public static T FindComponent<T>(string pGameObjectName)
        {
            GameObject className = GameObject.Find(pGameObjectName);
            if (className == null)
            {
                Debug.LogError("Can't find GameObject: " + pGameObjectName);
                return default(T);
            }
            return className.GetComponent<T>();
        }
    }
}
