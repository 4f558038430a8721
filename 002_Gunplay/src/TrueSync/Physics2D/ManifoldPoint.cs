/*
 * Manifold point holding a ContactID, a local point, and normal and tangent impulses as FP.
 */
namespace TrueSync.Physics2D
{
    public struct ManifoldPoint
    {
        public ContactID Id;
        public TSVector2 LocalPoint;
        public FP NormalImpulse;
        public FP TangentImpulse;
    }
}
