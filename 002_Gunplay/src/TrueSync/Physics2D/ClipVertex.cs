/*
 * Mutable struct pairing a ContactID with a TSVector2 position.
 */
namespace TrueSync.Physics2D
{
    public struct ClipVertex
    {
        public ContactID ID;
        public TSVector2 V;
    }
}
