/*
 * Keeps a list of LeaderController components for lookup and group actions, and destroys their
 * game objects together with this manager. AddLeaders and AddLeader fill the list without
 * duplicates. GetLeader, GetLeaderTransforms and StopActions read it in insertion order, and
 * OnDestroy empties it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EvtaRio.Library;

namespace Gunplay.Game
{
    using UnityEngine;
    using UnityEngine.UI;

    public class LeaderManager : MonoBehaviour
    {
        private List<LeaderController> Leaders = new List<LeaderController>();

        public void AddLeaders(LeaderController[] pLeaders)
        {
            for (int i = 0; i < pLeaders.Length; ++i)
            {
                AddLeader(pLeaders[i]);
            }
        }

        public void AddLeader(LeaderController pLeader)
        {
            // A leader already in the list is not added again, so AddLeaders can take overlapping
            // arrays.
            if (!Leaders.Contains(pLeader))
            {
                Leaders.Add(pLeader);
            }
        }

        /// <summary>
        /// Returns the first leader, in insertion order, whose Camp matches, or null if none
        /// matches.
        /// </summary>
        public LeaderController GetLeader(byte pCamp)
		{
			for(int i = 0; i < Leaders.Count; i++){
                LeaderController _leader = Leaders[i];
				if(_leader.Camp == pCamp){
					return _leader;
				}
			}
			return null;
		}

        public Transform[] GetLeaderTransforms()
        {
            // Builds a new array on each call, in list order. Later changes to the list do not
            // affect an array already returned.
            Transform[] transforms = new Transform[Leaders.Count];
            for (int i = 0; i < Leaders.Count; i++)
            {
                transforms[i] = Leaders[i].gameObject.transform;
            }
            return transforms;
        }


        public void StopActions()
        {
            for (int i = 0; i < Leaders.Count; i++)
            {
                LeaderController item = Leaders[i];
                item.StopSaying();
            }
        }

        void OnDestroy()
        {
            if (Leaders != null)
            {
                for (int i = 0; i < Leaders.Count; i++)
                {
                    // The Unity null checks skip leaders that were already destroyed before this
                    // manager.
                    if (Leaders[i] != null && Leaders[i].gameObject != null)
                    {
                        Destroy(Leaders[i].gameObject);
                    }

                }
                // The list is cleared after all the destroy calls have been issued.
                Leaders.Clear();
            }

        }
    }
}
