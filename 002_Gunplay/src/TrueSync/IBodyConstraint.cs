namespace TrueSync
{
    /// <summary>
    /// Interface for a constraint upon a rigid body.
    /// </summary>
    public interface IBodyConstraint
    {
        /// <summary>
        /// Called after all Solve() calls are completed.
        /// </summary>
        void PostStep();
    }
}
