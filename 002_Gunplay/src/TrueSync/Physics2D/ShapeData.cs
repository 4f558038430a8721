/*
 * Internal struct tying a Body to FP Min and Max values.
 */
namespace TrueSync.Physics2D
{
    internal struct ShapeData
    {
        public Body Body;
        public FP Max;
        public FP Min;
    }
}
