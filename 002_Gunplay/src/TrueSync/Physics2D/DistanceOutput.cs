/*
 * Distance query result: an FP distance, the iteration count, and one point for each side.
 */
namespace TrueSync.Physics2D
{
    public struct DistanceOutput
    {
        public FP Distance;
        public int Iterations;
        public TSVector2 PointA;
        public TSVector2 PointB;
    }
}
