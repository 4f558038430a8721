/*
 * Callback signatures for the 2D physics world. The bool-returning delegates give the handler a
 * yes or no answer for a contact or fixture pair. The void delegates only report a body, fixture,
 * joint, controller, contact or proxy pair. BroadphaseDelegate and PreSolveDelegate take ref
 * parameters, so handlers work on the caller's own proxies or manifold, not on copies.
 */
namespace TrueSync.Physics2D
{
    public delegate bool BeginContactDelegate(Contact contact);

    public delegate void BodyDelegate(Body body);

    public delegate void BroadphaseDelegate(ref FixtureProxy proxyA, ref FixtureProxy proxyB);

    public delegate bool CollisionFilterDelegate(Fixture fixtureA, Fixture fixtureB);

    public delegate void ControllerDelegate(Controller controller);

    public delegate void EndContactDelegate(Contact contact);

    public delegate void FixtureDelegate(Fixture fixture);

    public delegate void JointDelegate(Joint2D joint);

    public delegate bool OnCollisionEventHandler(Fixture fixtureA, Fixture fixtureB, Contact contact);

    public delegate void OnSeparationEventHandler(Fixture fixtureA, Fixture fixtureB);

    public delegate void PostSolveDelegate(Contact contact, ContactVelocityConstraint impulse);

    public delegate void PreSolveDelegate(Contact contact, ref Manifold oldManifold);
}
