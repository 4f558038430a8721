/*
 * Creates pCount copies of a cell prefab under CellRoot at the origin through GameObjectSpawner,
 * activates each one, and returns them in creation order; a pCount of 0 yields an empty array.
 */
using UnityEngine;

namespace EvtaRio.Library
{
    public class GridCellSpawner : MonoBehaviour
    {
        [SerializeField]
        private Transform CellRoot;
        [SerializeField]
        private GameObject CellPrefab;

        public GameObject[] Spawn(int pCount)
        {
            GameObject[] gameObjects = new GameObject[pCount];
            for (int i = 0; i < pCount; i++)
            {
                GameObject cell = GameObjectSpawner.Spawn(CellPrefab, CellRoot, Vector3.zero);
                cell.SetActive(true);
                gameObjects[i] = cell;
            }
            return gameObjects;
        }
    }
}
