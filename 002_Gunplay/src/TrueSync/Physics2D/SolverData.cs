/*
 * Solver data bundling a TimeStep with position and velocity arrays.
 */
namespace TrueSync.Physics2D
{
    public struct SolverData
    {
        public TimeStep step;
        public Position[] positions;
        public Velocity[] velocities;
    }
}
