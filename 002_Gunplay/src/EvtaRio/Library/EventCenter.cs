/*
 * Event hub for any enum key (GameEvent, MainEvent, ...) whose listeners take EventData. Each key
 * type keeps its own listeners in CynoFen.EventCenter<TKey, EventData>.
 */
using System;

namespace EvtaRio.Library
{
    public static class EventCenter
    {
        public static void AddListener<TEventKey>(TEventKey pKey, Action<EventData> pNotified) where TEventKey : struct, IConvertible
        {
            CynoFen.EventCenter<TEventKey, EventData>.AddListener(pKey, pNotified);
        }

        public static void RemoveListener<TEventKey>(TEventKey pKey, Action<EventData> pNotified) where TEventKey : struct, IConvertible
        {
            CynoFen.EventCenter<TEventKey, EventData>.RemoveListener(pKey, pNotified);
        }

        public static void Notify<TEventKey>(TEventKey pKey, EventData pData = null) where TEventKey : struct, IConvertible
        {
            CynoFen.EventCenter<TEventKey, EventData>.Notify(pKey, pData);
        }
    }
}
