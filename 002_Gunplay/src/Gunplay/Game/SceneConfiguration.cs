/*
 * Scene object named "SceneConfiguration". GenerateObstacleSimulators gives every collider of the
 * loaded scenes on the OBSTACLE layer an obstacle simulator that ignores the camp and projectile
 * layers, through a SceneCollisionBehaviour.
 */
using UnityEngine;

namespace Gunplay.Game
{
    public class SceneConfiguration : MonoBehaviour
    {
        private const string OBSTACLE_LAYER_NAME = "OBSTACLE";

        public void GenerateObstacleSimulators()
        {
            int obstacleLayer = LayerMask.NameToLayer(OBSTACLE_LAYER_NAME);
            Collider[] colliders = FindObjectsOfType<Collider>();
            for (int i = 0; i < colliders.Length; i++)
            {
                GameObject obstacle = colliders[i].gameObject;
                if (obstacle.layer != obstacleLayer || obstacle.GetComponent<TrueSyncBaseBehaviour>() != null)
                {
                    continue;
                }

                ObstacleSimulator simulator = new ObstacleSimulator(obstacle.name);
                simulator.SetLayer(obstacleLayer);
                CollisionUtility.SetIgnoreCollisionAllStuff(simulator);

                SceneCollisionBehaviour behaviour = obstacle.AddComponent<SceneCollisionBehaviour>();
                behaviour.Simulator = simulator;
                behaviour.OnInitialization();
            }
        }
    }
}
