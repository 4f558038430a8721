/*
 * Static obstacle with a no-op Update; collision code reads its CollisionBounds.
 */
namespace Gunplay.Game
{
    using TrueSync;

    public class ObstacleSimulator : PhysicalSimulator
    {
        public ObstacleSimulator(string pName) : base(pName) { }

        public override void Update(FP pDeltaTime, TSVector pCurrentPosition) { }
    }
}
