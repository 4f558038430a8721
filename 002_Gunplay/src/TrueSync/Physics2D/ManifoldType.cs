/*
 * Manifold kinds valued 0 to 2. Circles is the default.
 */
namespace TrueSync.Physics2D
{
    public enum ManifoldType
    {
        Circles,
        FaceA,
        FaceB,
    }
}
