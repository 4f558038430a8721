namespace TrueSync.Physics2D
{
    internal enum TriangulationMode
    {
        Unconstrained,
        Constrained,
        Polygon,
    }
}
