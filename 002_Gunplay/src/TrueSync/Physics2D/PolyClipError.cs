/*
 * Polygon clipping error codes with explicit values. None is 0, the default.
 */
namespace TrueSync.Physics2D
{
    public enum PolyClipError
    {
        None = 0,
        DegeneratedOutput = 1,
        NonSimpleInput = 2,
        BrokenResult = 3,
    }
}
