/*
 * Keeps one static multicast delegate per event key, shared by all callers that use the same type
 * arguments. Notify invokes the key's combined delegate with the given data, and keys with no
 * listeners are skipped.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace CynoFen
{
    public class EventCenter<TEventKey, TEventResult> where TEventKey : struct, IConvertible
    {
        private static Dictionary<TEventKey, Action<TEventResult>> eventContainer = new Dictionary<TEventKey, Action<TEventResult>>();

        /// <summary>
        /// 添加事件监听
        /// </summary>
        public static void AddListener(TEventKey pKey, Action<TEventResult> pNotified)
        {
            // For a new key, the listener is stored, then removed and added again, ending with it
            // present once. For an existing key, the remove-then-add stops a listener added twice
            // from running twice and moves it to the end of the call order.
            if (!eventContainer.ContainsKey(pKey))
            {
                eventContainer.Add(pKey, pNotified);
            }

            eventContainer[pKey] -= pNotified;
            eventContainer[pKey] += pNotified;
        }

        /// <summary>
        /// 移除事件监听
        /// </summary>
        public static void RemoveListener(TEventKey pKey, Action<TEventResult> pNotified)
        {
            if (eventContainer.ContainsKey(pKey))
            {
                // Removing the last listener leaves a null entry under the key, which Notify
                // skips.
                eventContainer[pKey] -= pNotified;
            }
        }

        /// <summary>
        /// 清除所有事件
        /// </summary>
        public static void Clear()
        {
            List<TEventKey> keyList = new List<TEventKey>(eventContainer.Keys);
            for (int i = 0; i < keyList.Count; i++)
            {
                // Each key's whole delegate is removed before the dictionary itself is emptied.
                RemoveListener(keyList[i], eventContainer[keyList[i]]);
            }
            eventContainer.Clear();
        }

        /// <summary>
        /// 执行事件
        /// </summary>
        public static void Notify(TEventKey pKey, TEventResult pData)
        {
            if (eventContainer.ContainsKey(pKey) && eventContainer[pKey] != null)
            {
                eventContainer[pKey](pData);
            }
        }
    }

}
