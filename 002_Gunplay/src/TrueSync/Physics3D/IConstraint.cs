/*
 * Contract for a 3D solver constraint. Each step the solver makes one PrepareForIteration call
 * with the step length, then repeated Iterate calls. Because the iteration is Gauss-Seidel, each
 * constraint works on velocities already changed by constraints solved earlier in the same pass,
 * so the order in which constraints are solved affects the result.
 */
namespace TrueSync.Physics3D
{
    public interface IConstraint
    {
        /// <summary>
        /// The first body involved in this constraint. At least one body must be non-NULL.
        /// </summary>
        RigidBody Body1 { get; }

        /// <summary>
        /// The second body involved in this constraint. At least one body must be non-NULL.
        /// </summary>
        RigidBody Body2 { get; }

        /// <summary>
        /// Called before the solver iterates on the constraint for the first time.
        /// </summary>
        /// <param name="timestep">The size of the current simulation step.</param>
        void PrepareForIteration(FP timestep);

        /// <summary>
        /// Performs an iteration of the Gauss-Seidel solver on the constraint.
        /// </summary>
        void Iterate();
    }
}
