// Stand-in for TrueSync's physics entry points the game names: IBody, IPhysicsManagerBase, PhysicsManager.
namespace TrueSync
{
    public interface IBody
    {
    }

    public interface IPhysicsManagerBase
    {
    }

    // No physics engine: the world is an empty event hub that nothing steps.
    public class PhysicsManager
    {
        public static readonly PhysicsManager instance = new PhysicsManager();

        private readonly Physics3D.World _world = new Physics3D.World();

        public object GetWorld()
        {
            return _world;
        }
    }
}
