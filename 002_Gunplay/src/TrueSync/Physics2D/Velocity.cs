/*
 * Struct holding a TSVector2 field v and an FP field w.
 */
namespace TrueSync.Physics2D
{
    public struct Velocity
    {
        public TSVector2 v;
        public FP w;
    }
}
