// Stand-in for TrueSync.Physics3D's World, RigidBody and IDebugDrawer, named by the game's Physics3D fragments; no simulation.
using System;

namespace TrueSync.Physics3D
{
    public class World
    {
        public class WorldEvents
        {
            public event Action<FP> PostStep;
        }

        public WorldEvents Events { get; } = new WorldEvents();
    }

    public class RigidBody
    {
    }

    public interface IDebugDrawer
    {
    }
}
