/*
 * Shape kinds. Unknown is -1, and TypeCount is 4, the number of kinds valued 0 to 3.
 */
namespace TrueSync.Physics2D
{
    public enum ShapeType
    {
        Unknown = -1,
        Circle = 0,
        Edge = 1,
        Polygon = 2,
        Chain = 3,
        TypeCount = 4,
    }
}
