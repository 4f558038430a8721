/*
 * Sits on the camp configuration and adds its NPC players to the battle once the battle has
 * started (IdleState sets isGameSceneReady).
 */
using System.Collections.Generic;
using Gunplay.Feature;
using Gunplay.Game;
using UnityEngine;

namespace EvtaRio.Library
{
    public class NPCAutoSpawner : MonoBehaviour
    {
        public bool isGameSceneReady;
        public List<PlayerStaticDataInfo> NPCInfoList = new List<PlayerStaticDataInfo>();

        private bool hasSpawned;

        private void Update()
        {
            if (!isGameSceneReady || hasSpawned)
            {
                return;
            }

            hasSpawned = true;
            for (int i = 0; i < NPCInfoList.Count; i++)
            {
                TrueSyncHolder.Instance.AddNPCPlayer(NPCInfoList[i]);
            }
        }
    }
}
