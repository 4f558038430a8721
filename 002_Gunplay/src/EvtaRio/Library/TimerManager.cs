/*
 * Singleton that updates registered timers every frame with Time.deltaTime. AddHeartbeat and
 * RemoveHeartbeat check membership, so duplicates are ignored and removing an absent timer does
 * nothing. ReplaceTimer unregisters the caller's old timer and registers the new one through the
 * ref field.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace EvtaRio.Library
{
    public class TimerManager : MonoBehaviorSingleton<TimerManager>
    {
        List<Timer> hearbeatList = new List<Timer>();
        List<Timer> removeList = new List<Timer>();

        public void ReplaceTimer(ref Timer pTimerReference, Timer pNewTimer)
        {
            RemoveHeartbeat(pTimerReference);
            pTimerReference = pNewTimer;
            AddHeartbeat(pTimerReference);
        }

        public void AddHeartbeat(Timer pTimer)
        {
            if (!hearbeatList.Contains(pTimer))
            {
                hearbeatList.Add(pTimer);
            }
        }

        public void RemoveHeartbeat(Timer pTimer)
        {
            if (hearbeatList.Contains(pTimer))
            {
                hearbeatList.Remove(pTimer);
            }
        }

        void Update()
        {
            for (int i = 0; i < hearbeatList.Count; i++)
            {
                Timer thisTimer = hearbeatList[i];
                thisTimer.Update(Time.deltaTime);
                if ( thisTimer.IsNeedlessUpdate())
                {
                    // Finished timers are collected and removed after the loop, so the list does
                    // not shrink under the index being iterated.
                    removeList.Add(thisTimer);
                }
            }
            if (removeList.Count > 0)
            {
                for (int i = 0; i < removeList.Count; i ++)
                {
                    Timer thisTimer = removeList[i];
                    // A timer that its own callback already removed is skipped by the Contains
                    // check.
                    RemoveHeartbeat(thisTimer);
                }
                removeList.Clear();
            }
        }
    }
}
