/*
 * Mutable holder for a simulator's resolved position, which movement and collision code overwrite
 * in place through Update.
 */
namespace Gunplay.Game
{
    using TrueSync;

    public class MovementResult
    {
        public MovementResult(TSVector pPosition)
        {
            Position = pPosition;
        }

        public TSVector Position { get; private set; }

        public void Update(TSVector pPosition)
        {
            Position = pPosition;
        }
    }
}
