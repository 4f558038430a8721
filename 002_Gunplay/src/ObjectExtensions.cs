/*
 * Converts boxed values with Convert, which throws on text that isn't a valid number or boolean,
 * unlike the lenient string versions.
 */
using UnityEngine;
using System;

public static class ObjectExtensions
{
    public static int ToInt(this object value)
    {
        // A null value gives 0, because Convert treats null that way.
        return Convert.ToInt32(value);
    }

    public static long ToLong(this object value)
    {
        return Convert.ToInt64(value);
    }

    public static float ToFloat(this object value)
    {
        return Convert.ToSingle(value);
    }

    public static double ToDouble(this object value)
    {
        return Convert.ToDouble(value);
    }

    public static bool ToBoolean(this object value)
    {
        return Convert.ToBoolean(value);
    }

    public static string[] ToArrayString(this object value, params char[] separator)
    {
        return value.ToString().Split(separator);
    }

    public static int[] ToArrayInt(this object value, params char[] separator)
    {
        // Each piece is a string, so ToInt here resolves to the lenient string version. For
        // example, "1,x,3" split on ',' gives [1, 0, 3].
        string[] values = value.ToString().ToArrayString(separator);
        int[] ints = new int[values.Length];
        for (int i = 0; i < values.Length; i++)
        {
            ints[i] = values[i].ToInt();
        }
        return ints;
    }
}
