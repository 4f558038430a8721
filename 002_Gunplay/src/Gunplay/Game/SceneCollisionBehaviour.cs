/*
 * Put on a scene collider to give it a physical simulator (an ObstacleSimulator), so a projectile
 * or skill that hits the collider finds a TrueSyncBaseBehaviour and can tell it hit a wall.
 */
namespace Gunplay.Game
{
    public class SceneCollisionBehaviour : TrueSyncBaseBehaviour
    {
        public override void OnInitialization()
        {
            Simulator.SetClassOwner(this);
        }
    }
}
