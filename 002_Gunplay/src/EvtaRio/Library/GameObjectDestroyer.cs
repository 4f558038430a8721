/*
 * Queues every child of a given transform for destruction, while the parent itself stays.
 */
using UnityEngine;

namespace EvtaRio.Library
{
    public class GameObjectDestroyer
    {
        /// <summary>
        /// Destroy child object of parent.
        /// </summary>
        /// <param name="pParent"></param>
        public static void DestroyChildren(Transform pParent)
        {
            for (int i = 0; i < pParent.childCount; i++)
            {
                Transform child = pParent.GetChild(i);
                // Destroy is deferred until the end of the frame, so childCount does not shrink
                // inside this loop and index i stays valid for every child.
                GameObject.Destroy(child.gameObject);
            }
        }
    }
}
