/*
 * The disguised-leader set-up in a camp configuration: the leader prefab, how many copies to place,
 * the "targetSize" child whose scale they take, and the position objects (every other child, named
 * "<name>_<number>" like the enemy groups they wake) where the leaders may stand.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Gunplay.Game
{
    public class GuiseLeaderRoot : MonoBehaviour
    {
        private const string TARGET_SIZE_NAME = "targetSize";

        public GameObject LeaderPrefab;
        public int LeaderNumber = 1;

        public Vector3 TargetScale { get; private set; }

        private List<GameObject> PositionObjects = new List<GameObject>();

        public void Init()
        {
            PositionObjects.Clear();
            TargetScale = Vector3.one;
            foreach (Transform child in transform)
            {
                if (child.name == TARGET_SIZE_NAME)
                {
                    TargetScale = child.localScale;
                }
                else
                {
                    PositionObjects.Add(child.gameObject);
                }
            }
        }

        public Vector3 GetRandomPos()
        {
            return PositionObjects[Random.Range(0, PositionObjects.Count)].transform.position;
        }

        /// <summary>
        /// Sets pPositionObject to the position object nearest to pPos.
        /// </summary>
        public void GetNowPosObject(Vector3 pPos, ref GameObject pPositionObject)
        {
            float distance = Mathf.Infinity;
            for (int i = 0; i < PositionObjects.Count; i++)
            {
                if (PositionObjects[i].transform.position.IsClosest_Fast(pPos, ref distance))
                {
                    pPositionObject = PositionObjects[i];
                }
            }
        }
    }
}
