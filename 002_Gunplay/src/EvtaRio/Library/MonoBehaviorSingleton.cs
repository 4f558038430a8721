/*
 * MonoBehaviour singleton. The first access to Instance creates a GameObject named after the type
 * with the component on it and keeps it across scene loads, so services (scene loader, emulators,
 * HTTP handler) survive Single-mode scene changes. A destroyed instance is created again on the
 * next access. GetCurrentInstance returns the instance without creating one.
 */
using UnityEngine;

namespace EvtaRio.Library
{
    public class MonoBehaviorSingleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new GameObject(typeof(T).Name).AddComponent<T>();
                    DontDestroyOnLoad(instance.gameObject);
                }
                return instance;
            }
        }

        public static T GetCurrentInstance()
        {
            return instance;
        }
    }
}
