/*
 * Ray cast output: an FP Fraction and a TSVector2 Normal.
 */
namespace TrueSync.Physics2D
{
    public struct RayCastOutput
    {
        public FP Fraction;
        public TSVector2 Normal;
    }
}
