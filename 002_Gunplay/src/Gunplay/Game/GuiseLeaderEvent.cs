/*
 * Sent with GameEvent.GAME_PLAY_FIND_ERROR when a fake leader is taken: the position object the
 * leaders stood at and the point they move to next.
 */
using EvtaRio.Library;
using UnityEngine;

namespace Gunplay.Game
{
    public class GuiseLeaderEvent : EventData
    {
        private GameObject NowPositionObject;
        private Vector3 NextPosition;

        public GuiseLeaderEvent(GameObject pNowPositionObject, Vector3 pNextPosition)
        {
            NowPositionObject = pNowPositionObject;
            NextPosition = pNextPosition;
        }

        public GameObject GetNowPositionObject()
        {
            return NowPositionObject;
        }

        public Vector3 GetNextPosition()
        {
            return NextPosition;
        }
    }
}
