/*
 * Collision callback signatures. The bool-returning handler takes only the two fixtures. The void
 * handler also receives the contact and its velocity constraint.
 */
namespace TrueSync.Physics2D
{
    public delegate void AfterCollisionEventHandler(Fixture fixtureA, Fixture fixtureB, Contact contact,
        ContactVelocityConstraint impulse);
    public delegate bool BeforeCollisionEventHandler(Fixture fixtureA, Fixture fixtureB);
}
