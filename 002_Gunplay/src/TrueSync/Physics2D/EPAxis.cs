/*
 * Axis candidate made of an index, an FP separation and an EPAxisType.
 */
namespace TrueSync.Physics2D
{
    public struct EPAxis
    {
        public int Index;
        public FP Separation;
        public EPAxisType Type;
    }
}
