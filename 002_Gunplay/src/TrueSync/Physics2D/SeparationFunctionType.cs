/*
 * Separation function kinds with explicit values 0 to 2. Points is the default.
 */
namespace TrueSync.Physics2D
{
    public enum SeparationFunctionType
    {
        Points = 0,
        FaceA = 1,
        FaceB = 2,
    }
}
