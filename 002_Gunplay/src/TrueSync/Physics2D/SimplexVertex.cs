/*
 * Internal simplex vertex holding two int indices, an FP field and three TSVector2 fields.
 */
namespace TrueSync.Physics2D
{
    internal struct SimplexVertex
    {
        public FP A;
        public int IndexA;
        public int IndexB;
        public TSVector2 W;
        public TSVector2 WA;
        public TSVector2 WB;
    }
}
