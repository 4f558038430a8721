/*
 * Polygon validation results with explicit values 0 to 6. NoError is 0, the default of an unset
 * field.
 */
namespace TrueSync.Physics2D
{
    public enum PolygonError
    {
        NoError = 0,
        InvalidAmountOfVertices = 1,
        NotSimple = 2,
        NotCounterClockWise = 3,
        NotConvex = 4,
        AreaTooSmall = 5,
        SideTooSmall = 6,
    }
}
