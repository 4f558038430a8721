/*
 * Three trajectory kinds, valued 0 to 2 in declaration order.
 */
using UnityEngine;

namespace Gunplay.Data
{
    public enum Trajectory
    {
        Line,
        Parabola,
        Falling
    }
}
