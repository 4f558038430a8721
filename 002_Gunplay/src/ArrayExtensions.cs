/*
 * Returns a random element cast to T; Range excludes Length, and an empty array throws.
 */
using System;
using UnityEngine;

public static class ArrayExtensions
{
    public static T Random<T>(this Array array)
    {
        int index = UnityEngine.Random.Range(0, array.Length);
        return (T)array.GetValue(index);
    }
}
