/*
 * Sent with GameEvent.GAME_PLAY_FIRE_MISS: where the missed shot hit, for the MISS label.
 */
using EvtaRio.Library;
using UnityEngine;

namespace Gunplay.Data
{
    public class FireMissEventData : EventData
    {
        public Vector3 pos;

        public FireMissEventData(Vector3 pPos)
        {
            pos = pPos;
        }
    }
}
