/*
 * Connects a fixture and its child index to an AABB and an integer proxy id.
 */
namespace TrueSync.Physics2D
{
    public struct FixtureProxy
    {
        public AABB AABB;
        public int ChildIndex;
        public Fixture Fixture;
        public int ProxyId;
    }
}
