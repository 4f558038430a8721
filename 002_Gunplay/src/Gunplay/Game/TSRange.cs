/*
 * Immutable pair of fixed-point corner vectors; SetCollisionBounds uses it to keep a simulator's
 * initial bounds.
 */
namespace Gunplay.Game
{
    using TrueSync;

    public class TSRange
    {
        public TSRange(TSVector pMin, TSVector pMax)
        {
            Min = pMin;
            Max = pMax;
        }

        public TSVector Min { get; private set; }

        public TSVector Max { get; private set; }
    }
}
