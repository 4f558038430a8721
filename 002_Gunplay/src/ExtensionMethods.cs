/*
 * The distance tests compare squared lengths, which avoids a square root; a distance equal to the
 * limit counts as close.
 */
using UnityEngine;

public static class ExtensionMethods
{
    public static bool IsClosest(this Vector3 position, Vector3 otherPosition, float distance)
    {
        if ((position - otherPosition).sqrMagnitude <= distance * distance)
            return true;

        return false;
    }

    //-----------------------------------------

    public static bool IsClosest_Fast(this Vector3 position, Vector3 otherPosition, ref float sqrLen)
    {
        float _tmp_sqrLen = (position - otherPosition).sqrMagnitude;

        // Passing the same sqrLen through a loop keeps a running minimum. Example: starting at 25,
        // candidates at squared distances 16 and then 20 return true and then false, leaving
        // sqrLen at 16.
        if (_tmp_sqrLen <= sqrLen)
        {
            sqrLen = _tmp_sqrLen;
            return true;
        }
        else
            return false;
    }
    //-----------------------------------------

    public static bool IsClosest_Fast(this Vector3 position, Vector3 otherPosition, float sqrLen)
    {
        if ((position - otherPosition).sqrMagnitude <= sqrLen)
        {
            return true;
        }
        else
            return false;
    }
}
