/*
 * Ray cast input: two TSVector2 points plus an FP MaxFraction.
 */
namespace TrueSync.Physics2D
{
    public struct RayCastInput
    {
        public FP MaxFraction;
        public TSVector2 Point1;
        public TSVector2 Point2;
    }
}
