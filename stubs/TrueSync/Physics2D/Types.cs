// Stand-in for the TrueSync.Physics2D types that the game's Physics2D fragments name (delegate and struct members); no simulation.
namespace TrueSync.Physics2D
{
    public struct AABB
    {
    }

    public class Body
    {
    }

    public class Contact
    {
    }

    public struct ContactID
    {
    }

    public class ContactVelocityConstraint
    {
    }

    public class Controller
    {
    }

    public struct FixedArray2<T>
    {
    }

    public struct FixedArray3<T>
    {
    }

    public class Fixture
    {
    }

    public class Joint2D
    {
    }
}
