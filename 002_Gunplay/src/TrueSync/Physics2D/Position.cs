/*
 * Struct holding a TSVector2 field c and an FP field a.
 */
namespace TrueSync.Physics2D
{
    public struct Position
    {
        public TSVector2 c;
        public FP a;
    }
}
