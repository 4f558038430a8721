namespace TrueSync.Physics2D
{
    public enum TriangulationAlgorithm
    {
        Earclip,
        Bayazit,
        Flipcode,
        Seidel,
        SeidelTrapezoids,
        Delauny
    }
}
