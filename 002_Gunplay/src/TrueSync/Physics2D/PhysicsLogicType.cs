/*
 * Flags enum whose only member, Explosion, is 1. Added kinds need further powers of two to
 * combine.
 */
using System;

namespace TrueSync.Physics2D
{
    [Flags]
    public enum PhysicsLogicType
    {
        Explosion = 1
    }
}
